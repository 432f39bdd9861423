// Stand-in for the Blend SDK's Microsoft.Expression.Drawing: Arc is a blank placeholder shape,
// since the arcs of MainWindow.xaml are only decoration.
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/drawing", "Microsoft.Expression.Shapes")]

namespace Microsoft.Expression.Shapes
{
    /// <summary>
    /// Draws nothing.
    /// </summary>
    public sealed class Arc : Shape
    {
        protected override Geometry DefiningGeometry
        {
            get { return Geometry.Empty; }
        }
    }
}
