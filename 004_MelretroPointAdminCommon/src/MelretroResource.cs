/*
 * Reads text embedded as manifest resources in a given assembly. GetStream finds a resource by
 * name suffix, and GetString reads that stream to the end, returning an empty string when anything
 * fails.
 */
using System;
using System.IO;
using System.Reflection;
using BBS.TracerX;

namespace Melretro.PointAdmin.Common
{
    public class MelretroResource
    {
        protected static readonly Logger Log = Logger.GetLogger("MelretroResource");

        private MelretroResource()
        {  
        }

        public static StreamReader GetStream(Assembly assembly, string name)
        {
            foreach (string resource in assembly.GetManifestResourceNames())
            {
                Log.InfoFormat("Resource name is {0}", resource);
                // The first manifest resource whose full name ends with name wins, so a short name
                // matches under any namespace prefix; no match returns null.
                if (resource.EndsWith(name))
                {
                    return new StreamReader(assembly.GetManifestResourceStream(resource));
                }
            }
            return null;
        }

        public static string GetString(Assembly assembly, string name)
        {
            using (Log.InfoCall())
            {
                string value = string.Empty;

                try
                {
                    using (StreamReader reader = GetStream(assembly, name))
                    {
                        // When GetStream returns null this call throws, and the catch turns that
                        // into an empty result.
                        value = reader.ReadToEnd();
                    }
                }
                catch (Exception exception)
                {
                    Log.ErrorFormat("Exception occurred GetString: {0}", exception);
                }

                return value;
            }
        }
    }
}
