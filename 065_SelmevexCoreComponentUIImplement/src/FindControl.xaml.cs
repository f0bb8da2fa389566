/*
 * Handles the find view's keyboard and row actions, delegating each to the FindViewModel held in
 * DataContext. Enter runs the find command, or the update command when only that button is
 * visible. Row buttons and drop-downs identify their query statement through Tag or DataContext.
 */
using System.Diagnostics.CodeAnalysis;
using Selmevex.Core.Component.UI.Interfaces.DataObjects;
using System;
using System.Windows;
using System.Windows.Input;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    //no obfuscation due to xaml bindings
    [SuppressMessage("ReSharper", "UseNullPropagation")]
    [System.Reflection.Obfuscation(Exclude = true)]
    public partial class FindControl : IFindView
    {
        public FindControl()
        {
            InitializeComponent();
            KeyDown += FindControlKeyDown;
        }

        private void FindControlKeyDown(object sender, KeyEventArgs e)
        {
            // Marking the key handled keeps Enter from reaching other handlers; when both buttons
            // are visible, find runs.
            if (e.Key.GetHashCode() == (int)Key.Enter)
            {
                e.Handled = true;
                if (ViewModel.FindButtonVisible)
                    findButton.Command.Execute(null);
                else if (ViewModel.UpdateButtonVisible)
                    updateButton.Command.Execute(null);
            }
        }

        public FindViewModel ViewModel
        {
            get { return (FindViewModel)DataContext; }
            set { DataContext = value; }
        }

        private void AddLineButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.AddQueryStatement();

            // Brings the last statement into view; the count check avoids indexing an empty list.
            if(ViewModel.QueryStatements.Count > 0) StatementsListBox.ScrollIntoView(ViewModel.QueryStatements[ViewModel.QueryStatements.Count - 1]);
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            // The sender is the DeleteButton wrapper because it re-raises Click with itself as
            // sender, and its Tag holds the row's query statement.
            var row = (DeleteButton)sender;

            var queryStatement = (FindViewQueryStatement) row.Tag;

            ViewModel.RemoveQueryStatement(queryStatement);
        }

        private void HandleSearchTextDropDownOpened(object sender, EventArgs e)
        {
            // Asks the view model for the values to offer for this row's statement as its
            // drop-down opens.
            ViewModel.RequestEnumeratedValues(((FindViewQueryStatement)((FrameworkElement)sender).DataContext));
        }
    }
}
