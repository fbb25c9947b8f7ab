/*
 * Declares the WPF application class, whose constructor does nothing beyond calling the base
 * Application constructor.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;

using Directory = System.IO.Directory;

namespace RPOC_Data_Manager
{
    using ConfigSetting = KeyValuePair<string, string>;

    public partial class App : Application
    {
        public App()
            : base()
        {

        }
    }    
}
