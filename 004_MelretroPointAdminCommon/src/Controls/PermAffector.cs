using System.Collections.Generic;

namespace Melretro.PointAdmin.Common.Controls
{
    // for explicit permissions, object name
    // for group assigments a group or domain
    // for inheritance, the place the permission is applied
    public class PermAffector
    {
        public string Type;
        public string Name;
        /// <summary>
        /// Whether this affector grants or denies the permission.
        /// </summary>
        public bool   Grants;  // grants if true denies if false
    }

    public class PermAffectorsAndResultPermission
    {
        public bool Granted;
        public bool Denied;

        /// <summary>
        /// Starts empty so callers can add affectors without a null check.
        /// </summary>
        public List<PermAffector> PermAffectors = new List<PermAffector>();
    }
}
