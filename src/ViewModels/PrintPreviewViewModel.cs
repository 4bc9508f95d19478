/*
 * Holds what a print preview binds to: a label document, its labels, and the application-wide
 * settings. Label and LabelValues raise no change notifications, so they must be set before the
 * view reads them. Settings is read from AppContext.Current on every get.
 */
using System;
using System.Collections.Generic;
using TormeVo.WpfApp.Models;
using TormeVo.WpfApp.LabelClasses;
using TormeVo.WpfApp.Framework;

namespace TormeVo.WpfApp.ViewModels
{
    public class PrintPreviewViewModel : _ViewModelBase
    {
        #region Properties

        #region Label
        public _LabelDocumentBase Label { get; set; }
        #endregion Label

        #region LabelValues
        public List<LabelClasses.Label> LabelValues { get; set; }

        #endregion LabelValues

        #region Settings
        public Settings Settings
        {
            get { return Framework.AppContext.Current.Settings; }
        }
        #endregion Settings
        #endregion Properties

        #region Methods

        #region Refresh
        public override void Refresh()
        {
        }
        #endregion Refresh

        #endregion Methods
    }
}
