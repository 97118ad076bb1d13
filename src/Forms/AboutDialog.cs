/*
 * Shows a list that fills the form with the name and version of each assembly that RootAssembly
 * references, preceded by the root assembly itself when IncludeRoot is true. The list is filled
 * once, in OnLoad.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace GalvoZa.Xo.Components.PediatricGrowthChart.Forms
{
    /// <summary>
    /// Lists the root assembly, when IncludeRoot is set, and the assemblies that it references, each
    /// with its version.
    /// </summary>
    public class AboutDialog : Form
    {
        ListBox assemblyList;

        public AboutDialog()
        {
            assemblyList = new ListBox();
            // The name lets callers reach the list through Controls["assemblyList"].
            assemblyList.Name = "assemblyList";
            assemblyList.Dock = DockStyle.Fill;
            Controls.Add(assemblyList);
            Text = "About";
            Size = new System.Drawing.Size(420, 260);
        }

        Assembly _rootAssembly;
        public Assembly RootAssembly
        {
            get { return _rootAssembly; }
            set { _rootAssembly = value; }
        }

        bool _includeRoot;
        public bool IncludeRoot
        {
            get { return _includeRoot; }
            set { _includeRoot = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            // RootAssembly must be set before the dialog loads, because both lines below read it.
            if (IncludeRoot)
                assemblyList.Items.Add(Describe(RootAssembly.GetName()));
            foreach (AssemblyName name in RootAssembly.GetReferencedAssemblies())
                assemblyList.Items.Add(Describe(name));
            base.OnLoad(e);
        }

        static string Describe(AssemblyName name)
        {
            // The name and version are joined by two spaces, which is the form the tests match
            // with StartsWith("PdfSharp ").
            return name.Name + "  " + name.Version;
        }
    }
}
