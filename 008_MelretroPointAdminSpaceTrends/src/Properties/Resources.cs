/*
 * Gives typed access to the assembly's embedded resources. ResourceManager builds its manager on
 * the first read and caches it, and Culture holds an optional culture override.
 */
namespace Melretro.PointAdmin.SpaceTrends.Properties
{
	using System.CodeDom.Compiler;
    using System.ComponentModel;
	using System.Diagnostics;
	using System.Resources;
	using System.Globalization;

	[DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	internal class Resources
	{
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					// The base name must match the embedded resource's full name; a mismatch only
					// fails later, when a resource is looked up.
					ResourceManager temp = new ResourceManager("Melretro.PointAdmin.SpaceTrends.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

        [EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}
	}
}
