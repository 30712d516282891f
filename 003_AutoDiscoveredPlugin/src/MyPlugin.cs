using System.Collections.Generic;
using AldaVio;
using System.Windows.Forms;
using AldaVio.Interfaces;

namespace AutoDiscoveredPlugin
{
    //Step 1: Create a class called MyPlugin, which implements IPluginCore
    public class MyPlugin : AldaVio.Interfaces.IPluginCore
    {
        //Step 2: Implement HasPermissionToRun
        public bool HasPermissionToRun(AldaVio.Interfaces.IWorkspace ws, AldaVio.Identity id)
        {
            //This methods should contain custom logic to determine if the plugin can be run
            //In this case, simply allow the plugin to run.
            return true;
        }

        /// <summary>
        /// Kept as a field so Unload removes the same CommandInfo instance that Load added.
        /// </summary>
        CommandInfo ci = null;

        //Step 3: Implement Load
        public void Load(IWorkspace ws)
        {
            //This method should create a new command info object
            //and add it to the Commands collection.
            ci = new CommandInfo();
            ci.Assembly = "AutoDiscovered.Plugin.Dll";
            ci.MethodName = "AutoDiscoveredPlugin";
            ci.CommandLongName = "AutoDiscoveredPlugin";
            // NameSpaceAndClass and MethodName together must name the static AutoDiscoveredPlugin
            // method below; renaming the class, namespace or method without updating these strings
            // breaks the command.
            ci.NameSpaceAndClass = "AutoDiscoveredPlugin.MyPlugin";
            // CommandAlt and ShortCut both use the alias "ad", so users can type that short alias
            // to run the command.
            ci.CommandAlt = "ad";
            ci.ShortCut = "ad";
            ws.Commands.CommandInfos.Add(ci);
        }

        //Step 4: Implement Unload
        public void Unload(IWorkspace ws)
        {
            //This method should remove the CommandInfo added when the Load method was called.
            ws.Commands.CommandInfos.Remove(ci);
        }

        //Step 5: Add this plugin's code
        public static void AutoDiscoveredPlugin(AldaVio.Workspace ws)
        {
            // Ignores the workspace argument; it only shows a message box.
            MessageBox.Show("Hello World! From the AutoDiscovered Plugin");
        }
        
    }
}
