using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BBS.TracerX;
using Melretro.PointAdmin.Common.Controls;
using Melretro.SharePoint.WebService.Security;

namespace Melretro.PointAdmin.WCAW
{
    /// <summary>
    /// Details of one result node: the role assignments that decide its permissions (its own, or
    /// those of the parent it inherits from) and the permissions the user ends up with, each with
    /// what grants or denies it (role assignments, site collection administrator, web application
    /// policies). Edit Permissions opens the node's SharePoint permission page.
    /// </summary>
    public partial class PermDetails : Form
    {
        protected static readonly Logger Log = Logger.GetLogger("PermDetails");

        public ThreadedOperations workerThread;
        public MainWCAWForm m_ParentForm;
        public string m_PermUrl = string.Empty;

        public PermDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the dialog for the node. ra holds the role assignments in force (after
        /// MainWCAWForm evaluated them); bInherited tells whether they are a parent's.
        /// </summary>
        public void SetupDetails(SpSecRoleAssignments ra, TreeNodeSpObject tn, bool bInherited)
        {
            using (Log.InfoCall())
            {
                Text = string.Format("Permission details: {0}", tn.Text);
                lblObject.Text = string.Format(bInherited ? "{0} inherits its permissions from a parent object. Its role assignments:"
                    : "The role assignments of {0}:", tn.Text);

                lvwRoleAssignments.Items.Clear();
                foreach (SpSecRoleAssignment assignment in ra.RoleAssignments)
                {
                    ListViewItem lvi = new ListViewItem(assignment.Member);
                    lvi.SubItems.Add(SpSecRoleAssignment.RoleAssignmentTypeToString(assignment.Type));
                    lvi.SubItems.Add(assignment.RoleDefBindingsString);
                    lvi.SubItems.Add(assignment.AppliesToUser ? "Yes" : "No");
                    lvwRoleAssignments.Items.Add(lvi);
                }

                // The node's own record holds what MainWCAWForm computed for it, item-level
                // read and write security included.
                SpSecRoleAssignments raNode = workerThread.ResultsNodesAndRoleAssignments[tn.SpGuid].RoleAssignments;
                lblSecurityBits.Visible = raNode.ReadSecurityWasBlocked || raNode.WriteSecurityWasBlocked;
                MainWCAWForm.SetSecurityBitsLabel(lblSecurityBits, raNode);

                permissions.RenderPermissionInfo(GetPermissionInfo(ra, raNode.CalculatedEffectiveBasePermissions.Value));
            }
        }

        /// <summary>
        /// For each permission: granted when the effective permissions have it, and who grants or
        /// denies it.
        /// </summary>
        private Dictionary<SpBasePermissionsCopied, PermAffectorsAndResultPermission> GetPermissionInfo(SpSecRoleAssignments ra, ulong nEffective)
        {
            Dictionary<SpBasePermissionsCopied, PermAffectorsAndResultPermission> info = new Dictionary<SpBasePermissionsCopied, PermAffectorsAndResultPermission>();
            foreach (SpBasePermissionsCopied perm in Enum.GetValues(typeof(SpBasePermissionsCopied)))
            {
                ulong nBit = (ulong)perm;
                PermAffectorsAndResultPermission result = new PermAffectorsAndResultPermission();
                result.Granted = (nEffective & nBit) == nBit;

                if (m_ParentForm.m_IsSiteCollAdmin)
                {
                    AddAffector(result, "Site collection administrator", m_ParentForm.m_CandidateLogin, true);
                }
                foreach (SpSecRoleAssignment assignment in ra.RoleAssignments)
                {
                    if (assignment.AppliesToUser && ((ulong)assignment.TotalPermissions & nBit) == nBit)
                    {
                        AddAffector(result, SpSecRoleAssignment.RoleAssignmentTypeToString(assignment.Type), assignment.Member, true);
                    }
                }
                foreach (SpSecPolicy policy in workerThread.ResultsWebAppPolicies.Policies)
                {
                    if (!policy.AppliesToUser || (policy.Zone != SpSecUrlZone.Default && policy.Zone != SpSecUrlZone.AllZones))
                    {
                        continue;
                    }
                    foreach (string sPolicyRole in policy.PolicyRoleBindings)
                    {
                        SpSecPolicyRole role;
                        if (m_ParentForm.LookupPolicyLevelDefs.TryGetValue(sPolicyRole, out role))
                        {
                            string sName = string.Format("{0} ({1})", policy.UserName, role.Name);
                            if ((role.GrantMask.Value & nBit) == nBit)
                            {
                                AddAffector(result, "Web application policy", sName, true);
                            }
                            if ((role.DenyMask.Value & nBit) == nBit)
                            {
                                AddAffector(result, "Web application policy", sName, false);
                                result.Denied = true;
                            }
                        }
                    }
                }
                info[perm] = result;
            }
            return info;
        }

        private static void AddAffector(PermAffectorsAndResultPermission result, string sType, string sName, bool bGrants)
        {
            PermAffector affector = new PermAffector();
            affector.Type = sType;
            affector.Name = sName;
            affector.Grants = bGrants;
            result.PermAffectors.Add(affector);
        }

        private void btnEditSecurity_Click(object sender, EventArgs e)
        {
            m_ParentForm.LaunchUrl(m_PermUrl);
        }
    }
}
