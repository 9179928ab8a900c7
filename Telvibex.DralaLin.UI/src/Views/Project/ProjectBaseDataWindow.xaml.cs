/*
 * Modal dialog for editing project base data; OK sets DialogResult to true, which ProjectView
 * checks before passing the edited project on.
 */
using System.Windows;
using Telvibex.Common.App.UI;

namespace Telvibex.DralaLin.UI.Views.Project
{
public partial class ProjectBaseDataWindow
{
public ProjectBaseDataWindow()
{
InitializeComponent();

        this.Resources.MergeWithMainWindowResourceDictionary();
    }

    private void Ok_OnClick(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
        this.Close();
    }
}
}
