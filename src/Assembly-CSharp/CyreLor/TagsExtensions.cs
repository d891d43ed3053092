namespace CyreLor
{
    public static class TagsExtensions
    {
        /// <summary>
        /// Имя тега объекта.
        /// </summary>
        public static string Name(this Tags tag)
        {
            return tag.ToString();
        }
    }
}
