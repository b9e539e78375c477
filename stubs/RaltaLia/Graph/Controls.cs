// Stand-in for the instrument framework's graph classes, written from their callers:
// the shared enum, the panel's mouse delegates and two plain controls.
using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
    /// <summary>Side of the plot a drawable belongs to; Center is the plot area itself.</summary>
    public enum Orientation { Up, Down, Left, Right, Center }

    /// <summary>Mouse down in the plot area: x, y from the plot's top-left, obj = drawables under the point.</summary>
    public delegate void ObjectClick(object sender, int x, int y, LVGraphicDrawable[] obj);

    /// <summary>Mouse move, in the same coordinates as <see cref="ObjectClick"/>.</summary>
    public delegate void ObjectMove(object sender, int x, int y);

    /// <summary>Mouse button released.</summary>
    public delegate void ObjectMouseUp();

    public class LVLabel : Label { }

    public class LVButton : Button { }
}
