/*
 * One menu entry with an id, a title and a target type that defaults to this class.
 */
using System;

namespace VideokeSB.Pages
{
    public class MainMasterDetailPageMasterMenuItem
    {
        public MainMasterDetailPageMasterMenuItem()
        {
            TargetType = typeof(MainMasterDetailPageMasterMenuItem);
        }
        public int Id { get; set; }
        public string Title { get; set; }

        public Type TargetType { get; set; }
    }
}
