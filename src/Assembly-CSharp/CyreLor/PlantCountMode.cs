/*
 * Plant count modes PCM_1, PCM_10 and PCM_Max, with PCM_1 as zero.
 */
namespace CyreLor
{
    public enum PlantCountMode
    {
        PCM_1,
        PCM_10,
        PCM_Max
    }
}
