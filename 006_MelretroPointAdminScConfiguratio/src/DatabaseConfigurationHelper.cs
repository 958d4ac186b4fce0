/*
 * Declares an empty helper class for the configuration namespace; it has no fields, and its
 * constructor does nothing.
 */
using Melretro.SharePoint.Shared;
using Melretro.PointAdmin.Common;
using Melretro.PointAdmin.Common.Controls;
using System.Data.SqlServerCe;
using BBS.TracerX;
using System.Windows.Forms;

using Microsoft.Win32;

namespace Melretro.PointAdmin.ScConfiguration
{
    class DatabaseConfigurationHelper
    {
        public DatabaseConfigurationHelper()
        {
        }
    }
}
