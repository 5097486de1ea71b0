/*
 * Loads an optional mashup engine through reflection from a DLL beside this assembly and passes it
 * the form data and the toolbar's mashups button. The constructor captures both, and Initialize
 * asks GetMashupSDK for an engine instance. GetMashupSDK creates that instance from the assembly
 * that GetMashupSDKAssembly loads and caches in static fields.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Schema;
using System.Windows.Forms;
using System.Runtime.Remoting;

namespace CyroTro.WinForms
{
    public class SOLRITRAMashupManager
    {
        private static bool EngineLoaded = false;
        private static Assembly EngineAssembly = null;

        private const string AssemblyRM = "CyroTro.Mashups.dll";
        private const string AssemblyVALRELIN = "ValrelinSOA.SDK.dll";
        private const string MashupSDKClassName = "CyroTro.Mashups.SOLRITRAMashup";
        private SOLRITRAFormData formData;
        private ToolBarButton button = null;

        public SOLRITRAMashupManager(SOLRITRAFormData form)
        {
            formData = form;
            button = form.toolBar.btnMashups;
        }

        private static Assembly GetMashupSDKAssembly()
        {
            // EngineLoaded is set before the file checks, so the lookup runs once per process. If
            // either DLL is missing, EngineAssembly stays null and every later call returns null.
            if (!EngineLoaded && EngineAssembly == null)
            {
                EngineLoaded = true;

                string fullPath = Assembly.GetAssembly(typeof(SOLRITRAMashupManager)).Location;
                fullPath = Path.GetDirectoryName(fullPath);
                // Adds a trailing separator so the file names can be appended directly.
                fullPath = fullPath[fullPath.Length - 1] == Path.DirectorySeparatorChar
                            ? fullPath : fullPath + Path.DirectorySeparatorChar;

                if (File.Exists(fullPath + AssemblyRM) && File.Exists(fullPath + AssemblyVALRELIN))
                    EngineAssembly = Assembly.LoadFile(fullPath + AssemblyRM);
            }

            return EngineAssembly;
        }

        private static IRMSMashup GetMashupSDK()
        {
            Assembly oAssembly = GetMashupSDKAssembly();
            if (oAssembly != null)
            {
                // Passing true makes a loaded assembly without this type throw rather than return
                // null. Each call creates a new engine instance.
                Type oType = oAssembly.GetType(MashupSDKClassName, true);
                return (IRMSMashup)Activator.CreateInstance(oType);
            }
            else
                return null;

        }


        internal void Initialize()
        {
            IRMSMashup engine = GetMashupSDK();
            // When the DLLs are absent, Initialize does nothing.
            if (engine != null)
                engine.Initialize(formData, button);
        }




    }
}
