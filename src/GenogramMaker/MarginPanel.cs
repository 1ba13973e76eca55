using System.Windows.Forms;

namespace GenogramMaker
{
/// <summary>
/// Plain panel; the common base of the bars and of the main window's side and bottom panels.
/// </summary>
public class MarginPanel : Panel
{
}
}
