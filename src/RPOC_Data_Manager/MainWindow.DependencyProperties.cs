/*
 * Registers three WPF dependency properties on MainWindow: a parameter group string, a refresh
 * rate and an auto-refresh flag. The WPF property system can then bind, style and report changes
 * to them by the registered names.
 */
using System.Windows;
using System.Windows.Controls.Ribbon;

namespace RPOC_Data_Manager
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        /// <summary>
        /// Defaults to null until something sets it.
        /// </summary>
        static public readonly DependencyProperty RTUParameterGroupProperty = DependencyProperty.Register(
                                                            "RTUParameterGroup", typeof(string), typeof(MainWindow),
                                                            new PropertyMetadata(null));

        /// <summary>
        /// The default is written as 0f because WPF requires the metadata default to have the
        /// registered type, float here; a plain 0 would fail at registration.
        /// </summary>
        static public readonly DependencyProperty TabRefreshRateProperty = DependencyProperty.Register(
                                                            "TabRefreshRate", typeof(float), typeof(MainWindow),
                                                            new PropertyMetadata(0f));

        /// <summary>
        /// Defaults to false.
        /// </summary>
        static public readonly DependencyProperty isAutoRefreshProperty = DependencyProperty.Register(
                                                            "isAutoRefresh", typeof(bool), typeof(MainWindow),
                                                            new PropertyMetadata(false));
    }
}
