// Stand-in for WPF's WindowsFormsIntegration, which Mono lacks: it holds only the type that
// DialogForm.CreateOptionPages names, so that Mono can load the dialog. It hosts no WPF content;
// on Windows the real assembly in the GAC is loaded instead.
namespace System.Windows.Forms.Integration
{
    public class ElementHost : Control
    {
        public UIElement Child { get; set; }
    }
}
