/*
 * Describes one dynamic context-menu entry that names a report and a drill report, with a
 * ReportDrillType and a list of ContextMenuParameter. Because of JsonIgnore, Newtonsoft.Json skips
 * the command, pane and view model.
 */
using ImsPosLibrary.Helpers;
using System.Collections.Generic;
using Xceed.Wpf.AvalonDock.Layout;
using Newtonsoft.Json;
using System;

namespace POS.Models
{
    public class ContextMenuDynamic : ICloneable
    {
        public string MenuName { get; set; }
        public string ReportName { get; set; }
        public string DrillReportName { get; set; }
        public ReportDrillType DrillType { get; set; }
        [JsonIgnore]
        public RelayCommand MenuCommand { get; set; }
        [JsonIgnore]
        public LayoutDocumentPane LayDocPane { get; set; }
        [JsonIgnore]
        public ReportSelectionViewModel rptViewmodel { get; set; }

        public List<ContextMenuParameter> Parameters { get; set; }

        /// <summary>
        /// MemberwiseClone is shallow, so the copy shares the same Parameters list, command, pane
        /// and view model objects with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }

}
