/*
 * Holds a 64-bit permission mask in Value, reports for each named permission whether its bit is
 * set, and turns the mask into readable text. Most flag properties AND Value with one constant and
 * compare the result to that constant. EmptyMask instead compares Value to zero, and FullMask and
 * AlmostFullControl need every bit of a wider constant. ToString checks for empty first, then
 * full, and otherwise lists each set permission by its display label, adds a count, appends a note
 * when AlmostFullControl holds, and passes the text to LoggingWs.LogInfo before returning it.
 * Value is a public field with no checks, so it accepts any ulong.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;

namespace Melretro.SharePoint.WebService.Security
{
    public class SpSecBasePermissions
    {
        /// <summary>
        /// Each named constant is a single bit, so (Value &amp; X) == X is true exactly when that
        /// bit is set. Bits with no constant here, such as 1024, are ignored by every
        /// per-permission property.
        /// </summary>
        public const ulong _EmptyMask = 0;
        public const ulong _ViewListItems = 1;
        public const ulong _AddListItems = 2;
        public const ulong _EditListItems = 4;
        public const ulong _DeleteListItems = 8;
        public const ulong _ApproveItems = 16;
        public const ulong _OpenItems = 32;
        public const ulong _ViewVersions = 64;
        public const ulong _DeleteVersions = 128;
        public const ulong _CancelCheckout = 256;
        public const ulong _ManagePersonalViews = 512;
        public const ulong _ManageLists = 2048;
        public const ulong _ViewFormPages = 4096;
        public const ulong _Open = 65536;
        public const ulong _ViewPages = 131072;
        public const ulong _AddAndCustomizePages = 262144;
        public const ulong _ApplyThemeAndBorder = 524288;
        public const ulong _ApplyStyleSheets = 1048576;
        public const ulong _ViewUsageData = 2097152;
        public const ulong _CreateSSCSite = 4194304;
        public const ulong _ManageSubwebs = 8388608;
        public const ulong _CreateGroups = 16777216;
        public const ulong _ManagePermissions = 33554432;
        public const ulong _BrowseDirectories = 67108864;
        public const ulong _BrowseUserInfo = 134217728;
        public const ulong _AddDelPrivateWebParts = 268435456;
        public const ulong _UpdatePersonalWebParts = 536870912;
        public const ulong _ManageWeb = 1073741824;
        public const ulong _UseClientIntegration = 68719476736;
        public const ulong _UseRemoteAPIs = 137438953472;
        public const ulong _ManageAlerts = 274877906944;
        public const ulong _CreateAlerts = 549755813888;
        public const ulong _EditMyUserInfo = 1099511627776;
        public const ulong _EnumeratePermissions = 4611686018427387904;
        /// <summary>
        /// FullMask is true only when every bit set in _FullMask is also set in Value. One missing
        /// bit, named or not, sends ToString to the per-permission list instead.
        /// </summary>
        public const ulong _FullMask = 9223372036854775807;

        /// <summary>
        /// AlmostFullControl compares against this mask the same way. It is an instance field
        /// rather than const, but nothing shown assigns it.
        /// </summary>
        private ulong _the32Perms = 4611688150874397695;

        /// <summary>
        /// Defaults to 0, so a new instance reports EmptyMask, and ToString returns "Empty Mask"
        /// until Value is assigned.
        /// </summary>
        public ulong Value;

        public bool EmptyMask
        {
            get
            {
                // Exact equality, not a bit test: any set bit at all, named or unnamed, makes this
                // false.
                return (Value == _EmptyMask);
            }
        }

        public bool ViewListItems
        {
            get
            {
                // Example: Value 5 sets bits 1 and 4. Here 5 & 1 == 1, so this is true, while
                // AddListItems sees 5 & 2 == 0 and returns false.
                return (Value & _ViewListItems) == _ViewListItems;
            }
        }

        public bool AddListItems
        {
            get
            {
                return (Value & _AddListItems) == _AddListItems;
            }
        }

        public bool EditListItems
        {
            get
            {
                return (Value & _EditListItems) == _EditListItems;
            }
        }

        public bool DeleteListItems
        {
            get
            {
                return (Value & _DeleteListItems) == _DeleteListItems;
            }
        }

        public bool ApproveItems
        {
            get
            {
                return (Value & _ApproveItems) == _ApproveItems;
            }
        }

        public bool OpenItems
        {
            get
            {
                return (Value & _OpenItems) == _OpenItems;
            }
        }

        public bool ViewVersions
        {
            get
            {
                return (Value & _ViewVersions) == _ViewVersions;
            }
        }

        public bool DeleteVersions
        {
            get
            {
                return (Value & _DeleteVersions) == _DeleteVersions;
            }
        }

        public bool CancelCheckout
        {
            get
            {
                return (Value & _CancelCheckout) == _CancelCheckout;
            }
        }

        public bool ManagePersonalViews
        {
            get
            {
                return (Value & _ManagePersonalViews) == _ManagePersonalViews;
            }
        }

        public bool ManageLists
        {
            get
            {
                return (Value & _ManageLists) == _ManageLists;
            }
        }

        public bool ViewFormPages
        {
            get
            {
                return (Value & _ViewFormPages) == _ViewFormPages;
            }
        }

        public bool Open
        {
            get
            {
                return (Value & _Open) == _Open;
            }
        }

        public bool ViewPages
        {
            get
            {
                return (Value & _ViewPages) == _ViewPages;
            }
        }

        public bool AddAndCustomizePages
        {
            get
            {
                return (Value & _AddAndCustomizePages) == _AddAndCustomizePages;
            }
        }

        public bool ApplyThemeAndBorder
        {
            get
            {
                return (Value & _ApplyThemeAndBorder) == _ApplyThemeAndBorder;
            }
        }

        public bool ApplyStyleSheets
        {
            get
            {
                return (Value & _ApplyStyleSheets) == _ApplyStyleSheets;
            }
        }

        public bool ViewUsageData
        {
            get
            {
                return (Value & _ViewUsageData) == _ViewUsageData;
            }
        }

        public bool CreateSSCSite
        {
            get
            {
                return (Value & _CreateSSCSite) == _CreateSSCSite;
            }
        }

        public bool ManageSubwebs
        {
            get
            {
                return (Value & _ManageSubwebs) == _ManageSubwebs;
            }
        }

        public bool CreateGroups
        {
            get
            {
                return (Value & _CreateGroups) == _CreateGroups;
            }
        }

        public bool ManagePermissions
        {
            get
            {
                return (Value & _ManagePermissions) == _ManagePermissions;
            }
        }

        public bool BrowseDirectories
        {
            get
            {
                return (Value & _BrowseDirectories) == _BrowseDirectories;
            }
        }

        public bool BrowseUserInfo
        {
            get
            {
                return (Value & _BrowseUserInfo) == _BrowseUserInfo;
            }
        }

        public bool AddDelPrivateWebParts
        {
            get
            {
                return (Value & _AddDelPrivateWebParts) == _AddDelPrivateWebParts;
            }
        }

        public bool UpdatePersonalWebParts
        {
            get
            {
                return (Value & _UpdatePersonalWebParts) == _UpdatePersonalWebParts;
            }
        }

        public bool ManageWeb
        {
            get
            {
                return (Value & _ManageWeb) == _ManageWeb;
            }
        }

        public bool UseClientIntegration
        {
            get
            {
                // This constant and the four after it lie above bit 31, so they need the full
                // 64-bit ulong. A value held in 32 bits would always leave them false.
                return ((Value & _UseClientIntegration) == _UseClientIntegration);
            }
        }

        public bool UseRemoteAPIs
        {
            get
            {
                return (Value & _UseRemoteAPIs) == _UseRemoteAPIs;
            }
        }

        public bool ManageAlerts
        {
            get
            {
                return (Value & _ManageAlerts) == _ManageAlerts;
            }
        }

        public bool CreateAlerts
        {
            get
            {
                return (Value & _CreateAlerts) == _CreateAlerts;
            }
        }

        public bool EditMyUserInfo
        {
            get
            {
                return (Value & _EditMyUserInfo) == _EditMyUserInfo;
            }
        }

        public bool EnumeratePermissions
        {
            get
            {
                // This is the highest named bit, and it lies inside _FullMask, so FullMask being
                // true implies this is true as well.
                return (Value & _EnumeratePermissions) == _EnumeratePermissions;
            }
        }

        public bool FullMask
        {
            get
            {
                // Value 0 gives false here because 0 & _FullMask is 0, but ToString never reaches
                // this check with zero, since EmptyMask is tested first.
                return (Value & _FullMask) == _FullMask;
            }
        }

        public bool AlmostFullControl
        {
            get
            {
                // Unlike EmptyMask, bits outside _the32Perms do not matter here; only the bits
                // inside it must all be set.
                return (Value & _the32Perms) == _the32Perms;
            }
        }

        public override string ToString()
        {
            // Starts with the zero-mask text, which the branches below replace only when Value is
            // nonzero.
            string s = "Empty Mask";
            // Any nonzero Value continues, even one whose only set bits have no named property.
            if (!EmptyMask)
            {
                // Full control returns early, so no list is built and nothing is logged for it.
                if (FullMask)
                {
                    s = "Full Control";
                }
                else
                {
                    // Checks run in order of property name, not bit value, and the labels are
                    // appended in that same order; for example, CancelCheckout adds "Override
                    // Check Out" between "Browse User Information" and "Create Alerts".
                    List<string> perms = new List<string>();
                    if (AddAndCustomizePages)
                    {
                        perms.Add("Add and Customize Pages");
                    }
                    if (AddDelPrivateWebParts)
                    {
                        perms.Add("Add/Remove Personal Web Parts");
                    }
                    if (AddListItems)
                    {
                        perms.Add("Add Items");
                    }
                    if (ApplyThemeAndBorder)
                    {
                        perms.Add("Apply Themes and Borders");
                    }
                    if (ApplyStyleSheets)
                    {
                        perms.Add("Apply Style Sheets");
                    }
                    if (ApproveItems)
                    {
                        perms.Add("Approve Items");
                    }
                    if (BrowseDirectories)
                    {
                        perms.Add("Browse Directories");
                    }
                    if (BrowseUserInfo)
                    {
                        perms.Add("Browse User Information");
                    }
                    if (CancelCheckout)
                    {
                        perms.Add("Override Check Out");
                    }
                    if (CreateAlerts)
                    {
                        perms.Add("Create Alerts");
                    }
                    if (CreateGroups)
                    {
                        perms.Add("Create Groups");
                    }
                    if (CreateSSCSite)
                    {
                        perms.Add("Use Self-Service Creation");
                    }
                    if (DeleteListItems)
                    {
                        perms.Add("Delete Items");
                    }
                    if (DeleteVersions)
                    {
                        perms.Add("Delete Versions");
                    }
                    if (EditListItems)
                    {
                        perms.Add("Edit Items");
                    }
                    if (EditMyUserInfo)
                    {
                        perms.Add("Edit Personal User Information");
                    }
                    if (EnumeratePermissions)
                    {
                        perms.Add("Enumerate Permissions");
                    }
                    if (ManageAlerts)
                    {
                        perms.Add("Manage Alerts");
                    }
                    if (ManageLists)
                    {
                        perms.Add("Manage Lists");
                    }
                    if (ManagePermissions)
                    {
                        perms.Add("Manage Permissions");
                    }
                    if (ManagePersonalViews)
                    {
                        perms.Add("Manage Personal Views");
                    }
                    if (ManageSubwebs)
                    {
                        perms.Add("Create Subsites");
                    }
                    if (ManageWeb)
                    {
                        perms.Add("Manage Web Site");
                    }
                    if (Open)
                    {
                        perms.Add("Open");
                    }
                    if (OpenItems)
                    {
                        perms.Add("Open Items");
                    }
                    if (UpdatePersonalWebParts)
                    {
                        perms.Add("Update Personal Web Parts");
                    }
                    if (UseClientIntegration)
                    {
                        perms.Add("Use Client Integration Features");
                    }
                    if (UseRemoteAPIs)
                    {
                        perms.Add("Use Remote Interfaces");
                    }
                    if (ViewFormPages)
                    {
                        perms.Add("View Application Pages");
                    }
                    if (ViewListItems)
                    {
                        perms.Add("View Items");
                    }
                    if (ViewPages)
                    {
                        perms.Add("View Pages");
                    }
                    if (ViewUsageData)
                    {
                        perms.Add("View Usage Data");
                    }
                    if (ViewVersions)
                    {
                        perms.Add("View Versions");
                    }

                    // Joins the labels with CRLF. When the only set bits are unnamed, the list is
                    // empty and this yields an empty string.
                    s = string.Join("\r\n", perms.ToArray());
                    // Example: Value 3 gives "\r\nAdd Items\r\nView Items\r\n\r\nThere were 2
                    // permissions found", because AddListItems is checked before ViewListItems.
                    // Value 1024 gives a blank list line and a count of 0.
                    s = string.Format("\r\n{0}\r\n\r\nThere were {1} permissions found", s, perms.Count);
                    // Reached only when the mask is not full, since a full mask returned earlier.
                    // The note is appended after the count line and does not change the count.
                    if (AlmostFullControl)
                    {
                        s += "\r\nThese 32 permissions constitute Almost Full Control (all except CreateSSCSite)";
                    }
                    // Only this branch logs; the empty and full-control results return without
                    // calling LogInfo. Each ToString call that reaches this line logs again, so
                    // repeated calls log repeated entries.
                    Melretro.SharePoint.WebService.LoggingWs.LogInfo(s);
                }
            }
            return s;
        }

    }
}
