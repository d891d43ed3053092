using UnityEngine;

namespace CyreLor.ROADRESQUE
{
    public class ProfileRoadResque : ProfileBase { }
}
