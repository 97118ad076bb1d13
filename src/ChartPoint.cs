/*
 * Holds one plotted measurement: a position on the chart image, a label naming the measurement,
 * and two display strings, where the chart classes put the measurement text in RawX and the age
 * text in RawY.
 */
namespace GalvoZa.Xo.Components.PediatricGrowthChart
{
    public class ChartPoint
    {
        public bool DisplayOnGraph
        {
            get { return _displayOnGraph; }
            set { _displayOnGraph = value; }
        }
        /// <summary>
        /// Defaults to true. The older-child height and weight chart clears it for visits at 22
        /// months or younger.
        /// </summary>
        bool _displayOnGraph = true;

        string _label;
        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }

        System.Drawing.PointF _coordinate = new System.Drawing.PointF();
        public System.Drawing.PointF Coordinate
        {
            get { return _coordinate; }
            set { _coordinate = value; }
        }

        string _rawX;
        public string RawX
        {
            get { return _rawX; }
            set { _rawX = value; }
        }

        string _rawY;
        public string RawY
        {
            get { return _rawY; }
            set { _rawY = value; }
        }

    }
}
