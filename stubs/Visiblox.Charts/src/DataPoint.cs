// Stand-in for Visiblox.Charts' DataPoint<TX,TY> (the chart library is no longer sold and no
// registry here serves it): a plain x/y pair, free of WPF types so view models holding points
// load anywhere.
namespace Visiblox.Charts
{
    public interface IDataPoint
    {
        object X { get; }

        object Y { get; }
    }

    public class DataPoint<TX, TY> : IDataPoint
    {
        public DataPoint(TX x, TY y)
        {
            X = x;
            Y = y;
        }

        public TX X { get; set; }

        public TY Y { get; set; }

        object IDataPoint.X => X;

        object IDataPoint.Y => Y;
    }
}
