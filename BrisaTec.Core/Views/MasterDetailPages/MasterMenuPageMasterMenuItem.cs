using System;

namespace BrisaTec.Core.Views.MasterDetailPages
{
    /// <summary>
    /// One entry of the drawer menu: its icon, its text and the page it opens.
    /// </summary>
    public class MasterMenuPageMasterMenuItem
    {
        public string Image { get; set; }
        public string Title { get; set; }
        public Type TargetType { get; set; }
    }
}
