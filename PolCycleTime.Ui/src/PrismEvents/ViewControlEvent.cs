/*
 * Prism event whose payload pairs a kind of control action with an untyped parameter.
 * ExpanderExpand is the only kind defined.
 */
using Prism.Events;

namespace PolCycleTime.Ui.PrismEvents
{
    public class ViewControlEvent : PubSubEvent<PayloadViewControlEvent>
    {
        public enum ETypeOfControl
        {
            ExpanderExpand = 1
        }
    }

    public class PayloadViewControlEvent
    {
        public object Param { get; set; }
        public ViewControlEvent.ETypeOfControl TypeOfControl { get; set; }
    }
}
