using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Threading;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// What shows attribute view-models: a window with one, or a tool panel with a tab for each object type.
    /// </summary>
    public interface IAttributeControlHost
    {
        event EventHandler<EventArgs> ActiveAttributeViewChanged;
        bool SupportsClearAction { get; }
        AttributeViewModel ActiveAttributeViewModel { get; set; }
        Dispatcher Dispatcher { get; }
        IEnumerable<AttributeViewModel> GetViewModels();
        IEnumerable<AttributeViewModel> GetVisibleViewModels();
        void AddViewModel(AttributeViewModel viewModel);
        void GetUserInput();
        void HideShowView(Guid objectTypeId, bool show);
        void BindApplyButton(ICommand command);
        void Close();
    }
}
