/*
 * Holds a tree node paired with a set of role assignments in one object with two public fields.
 */
namespace Melretro.PointAdmin.WCAW
{
    public class NodeAndRoleAssignments
    {
        public Melretro.PointAdmin.Common.Controls.TreeNodeSpObject TreeNode;
        public Melretro.SharePoint.WebService.Security.SpSecRoleAssignments RoleAssignments;

        /// <summary>
        /// Sets neither field, so callers must assign both after construction.
        /// </summary>
        public NodeAndRoleAssignments()
        {
        }
    }
}
