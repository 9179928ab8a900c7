/*
 * Prism pub-sub event whose payload pairs an arbitrary object with an open or close visibility
 * request.
 */
using System.Collections.Generic;

using Prism.Events;

namespace Telvibex.DralaLin.UI.Prism
{
    public class GroupsVisibilityEvent : PubSubEvent<KeyValuePair<object, GroupsVisibilityEvent.ETypeOfVisibility>>
    {
        #region Internal Classes
        public enum ETypeOfVisibility
        {
            Open,
            Close,
        }
        #endregion
    }
}
