/*
 * Loads an optional customization library from this assembly's folder and calls its static
 * InitializeCustomClient once per process. If the library file is absent, nothing is loaded and
 * later calls return at once.
 */
using System;
using System.IO;
using System.Reflection;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
    public class ZallaDorCustomSupport
    {
        private static bool _initialized = false;
        
        public static void Initialize()
        {
            if (!_initialized)
            {
                string path = typeof(ZallaDorCustomSupport).Assembly.Location;
                string folder = Path.GetDirectoryName(path);
                string lib = String.Format(@"{0}\{1}", folder, "CyroTro.Custom.dll");
                if (File.Exists(lib))
                {
                    try
                    {
                        Assembly a = Assembly.LoadFile(lib);
                        Type type = a.GetType("CyroTro.Custom.SOLRITRACustomClient");
                        if (type == null)
                            throw new Exception(Resources.SLibValidClasseSOLRITRACustomClientNaoEncontrada);
                        MethodInfo method = type.GetMethod("InitializeCustomClient", BindingFlags.Static | BindingFlags.Public);
                        if (method == null)
                            throw new Exception(Resources.SLibValidMetodoInitializeCustomClientNaoEncontrado);

                        // Any failure, including missing type or method, is rethrown as
                        // SOLRITRACustomInitException and leaves the flag unset, so a later call
                        // tries again.
                        method.Invoke(null, null);
                    }
                    catch (Exception E)
                    {
                        throw new SOLRITRACustomInitException(String.Format(Resources.SLibErrorInicializarCustomizacao, E.Message, lib));
                    }
                }
                // The flag is set after the file check, so a missing library is not looked for
                // again.
                _initialized = true;
            }
        }
    }
}
