/*
 * Weapon changing modes. None is 0 and is the default value.
 */
using System.Collections.Generic;

namespace CyreLor
{
    public enum WeaponChangingType
    {
        None,
        Drop,
        Stack,
        Button,
        Rank
    }
}
