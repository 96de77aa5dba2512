// Stand-in for WPF's PresentationCore, which Mono lacks: it holds only the type name that
// DialogForm.CreateOptionPages names, so that Mono can load the dialog. WPF is not rebuilt here;
// on Windows the real assembly in the GAC is loaded instead.
namespace System.Windows
{
    public class UIElement
    {
    }
}
