/*
 * Settings panel for an EuresysCameraConfig: SetParameter binds a config to the parameter tab,
 * whose controls carry Tags naming the config properties they show.
 */
using System;
using System.Windows.Forms;
using Zennenex.WaferDetect.Common;

namespace Zennenex.Device.Euresys
{
    public partial class EuresysDeviceUI : UserControl
    {
        public EuresysDeviceUI()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns false and logs the exception when binding throws; otherwise returns true.
        /// </summary>
        public bool SetParameter(EuresysCameraConfig config)
        {
            try
            {
                tabParameter.BindingDataSource(config);
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(LogType.Error, e.ToString());
                return false;
            }

            return true;
        }
    }
}
