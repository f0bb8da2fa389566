// Stand-in for the CAD host's API: the user's input events; the host program raises them when the user starts or ends a command, opens a context or marking menu, double-clicks or moves over an object.
namespace Inventor
{
    public class UserInputEventsObject : UserInputEvents
    {
        public event UserInputEventsSink_OnDoubleClickEventHandler OnDoubleClick;
        public event UserInputEventsSink_OnPreSelectEventHandler OnPreSelect;
        public event UserInputEventsSink_OnLinearMarkingMenuEventHandler OnLinearMarkingMenu;
        public event UserInputEventsSink_OnContextMenuEventHandler OnContextMenu;
        public event UserInputEventsSink_OnActivateCommandEventHandler OnActivateCommand;
        public event UserInputEventsSink_OnTerminateCommandEventHandler OnTerminateCommand;
        public event UserInputEventsSink_OnStartCommandEventHandler OnStartCommand;
        public event UserInputEventsSink_OnStopCommandEventHandler OnStopCommand;

        public void ActivateCommand(string commandName) => OnActivateCommand?.Invoke(commandName, new NameValueMapObject());

        public void TerminateCommand(string commandName) => OnTerminateCommand?.Invoke(commandName, new NameValueMapObject());

        /// <summary>The user opens the marking menu over the selected objects: the handlers add their controls to it.</summary>
        public CommandControls LinearMarkingMenu(ObjectsEnumerator selectedEntities)
        {
            var menu = new CommandControlsObject();
            OnLinearMarkingMenu?.Invoke(selectedEntities, SelectionDeviceEnum.kGraphicsWindowSelection, menu, new NameValueMapObject());
            return menu;
        }

        /// <summary>The user opens the context menu: the handlers add their controls to the menu's command bar.</summary>
        public CommandBar ContextMenu()
        {
            var bar = new CommandBarObject("AppContextMenu");
            OnContextMenu?.Invoke(SelectionDeviceEnum.kGraphicsWindowSelection, new NameValueMapObject(), bar);
            return bar;
        }

        /// <summary>The mouse over an object with no command running: whether it is highlighted, and the objects highlighted with it.</summary>
        public bool PreSelect(object entity, out ObjectCollection more)
        {
            bool highlight = true;
            more = new ObjectCollectionObject();
            OnPreSelect?.Invoke(ref entity, out highlight, ref more, SelectionDeviceEnum.kGraphicsWindowSelection, new PointObject(0, 0, 0), new Point2dObject(0, 0), null);
            return highlight;
        }

        public HandlingCodeEnum DoubleClick(ObjectsEnumerator selectedEntities)
        {
            HandlingCodeEnum handlingCode = HandlingCodeEnum.kEventNotHandled;
            OnDoubleClick?.Invoke(selectedEntities, SelectionDeviceEnum.kGraphicsWindowSelection, MouseButtonEnum.kLeftMouseButton, ShiftStateEnum.kShiftStateNone,
                new PointObject(0, 0, 0), new Point2dObject(0, 0), null, new NameValueMapObject(), out handlingCode);
            return handlingCode;
        }
    }
}
