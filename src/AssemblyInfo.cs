#region Using-Directives

using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#endregion

[assembly: AssemblyTitle("torneTec.Common.PropertyFrame")]

#region AssemblyConfiguration

#if DEBUG
[assembly: AssemblyConfiguration("Debug")]
#else
[assembly: AssemblyConfiguration("Release")]
#endif

#endregion

[assembly: AssemblyDescription("torneTec Common Property Frame")]
[assembly: AssemblyProduct("torneTec Tools and Software Infrastructure")]
[assembly: CLSCompliant(false)]

[assembly: ComVisible(false)]
[assembly: InternalsVisibleTo("torneTec.Common.PropertyFrame.Tests")]

[assembly: AssemblyVersion("1.0.0.0")]
