// Stand-in for the ribbon types of the VSTO runtime (Microsoft.Office.Tools.Ribbon). The VSTO runtime needs
// Office and no registry serves it. These are the types and members that UC2CT and the host program
// (stubs/ExcelHost) call, nothing more. Controls hold their state; their events fire only from what the
// user does (PerformClick, EnterText, Choose) or from the host loading the ribbon, never from code
// setting a property (as in Office: setting Text or SelectedItem raises nothing).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Microsoft.Office.Tools.Ribbon
{
    public enum RibbonControlIdType { Custom, Office }

    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);

    public class RibbonControlEventArgs : EventArgs
    {
    }

    public class RibbonUIEventArgs : EventArgs
    {
    }

    public class RibbonControlId
    {
        public RibbonControlIdType ControlIdType { get; set; }
    }

    public abstract class RibbonComponent : Component
    {
        public string Name { get; set; }

        public string Label { get; set; }

        public object Tag { get; set; }

        // This host lays nothing out: the layout calls have nothing to do.
        public void SuspendLayout()
        {
        }

        public void ResumeLayout(bool performLayout)
        {
        }

        public void PerformLayout()
        {
        }
    }

    public abstract class RibbonControl : RibbonComponent
    {
        public bool Enabled { get; set; } = true;
    }

    public class RibbonTab : RibbonControl
    {
        public RibbonControlId ControlId { get; } = new RibbonControlId();

        public IList<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public class RibbonGroup : RibbonControl
    {
        public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    public class RibbonSeparator : RibbonControl
    {
    }

    public class RibbonButton : RibbonControl
    {
        public event RibbonControlEventHandler Click;

        /// <summary>
        /// The user clicks the button.
        /// </summary>
        public void PerformClick()
        {
            Click?.Invoke(this, new RibbonControlEventArgs());
        }
    }

    public class RibbonEditBox : RibbonControl
    {
        public string Text { get; set; }

        public event RibbonControlEventHandler TextChanged;

        /// <summary>
        /// The user types a text into the box.
        /// </summary>
        public void EnterText(string text)
        {
            Text = text;
            TextChanged?.Invoke(this, new RibbonControlEventArgs());
        }
    }

    public class RibbonDropDownItem : RibbonComponent
    {
    }

    public class RibbonDropDown : RibbonControl
    {
        public IList<RibbonDropDownItem> Items { get; } = new List<RibbonDropDownItem>();

        public RibbonDropDownItem SelectedItem { get; set; }

        public bool ShowItemImage { get; set; }

        public bool ShowItemLabel { get; set; }

        public event RibbonControlEventHandler ItemsLoading;

        public event RibbonControlEventHandler SelectionChanged;

        /// <summary>
        /// The user chooses the item with the given label.
        /// </summary>
        public void Choose(string label)
        {
            SelectedItem = Items.First(item => item.Label == label);
            SelectionChanged?.Invoke(this, new RibbonControlEventArgs());
        }

        internal void LoadItems()
        {
            ItemsLoading?.Invoke(this, new RibbonControlEventArgs());
        }
    }

    public class RibbonFactory
    {
        /// <summary>
        /// The ribbons made with this factory.
        /// </summary>
        internal readonly IList<RibbonBase> Ribbons = new List<RibbonBase>();

        public RibbonTab CreateRibbonTab() => new RibbonTab();

        public RibbonGroup CreateRibbonGroup() => new RibbonGroup();

        public RibbonButton CreateRibbonButton() => new RibbonButton();

        public RibbonSeparator CreateRibbonSeparator() => new RibbonSeparator();

        public RibbonEditBox CreateRibbonEditBox() => new RibbonEditBox();

        public RibbonDropDown CreateRibbonDropDown() => new RibbonDropDown();

        public RibbonDropDownItem CreateRibbonDropDownItem() => new RibbonDropDownItem();
    }

    public class RibbonBase : RibbonComponent
    {
        public RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
            factory.Ribbons.Add(this);
        }

        public RibbonFactory Factory { get; }

        public string RibbonType { get; set; }

        public IList<RibbonTab> Tabs { get; } = new List<RibbonTab>();

        public event RibbonUIEventHandler Load;

        /// <summary>
        /// The tabs, their groups and the groups' controls, in the order they are shown.
        /// </summary>
        public IEnumerable<RibbonControl> Controls =>
            Tabs.SelectMany(tab => new RibbonControl[] { tab }.Concat(tab.Groups.SelectMany(group => new RibbonControl[] { group }.Concat(group.Items))));

        /// <summary>
        /// Office shows the ribbon: its Load, then each drop-down's ItemsLoading.
        /// </summary>
        internal void Show()
        {
            Load?.Invoke(this, new RibbonUIEventArgs());
            foreach (var dropDown in Controls.OfType<RibbonDropDown>())
            {
                dropDown.LoadItems();
            }
        }
    }

    public abstract class RibbonCollectionBase
    {
        private readonly RibbonFactory _factory;

        protected RibbonCollectionBase(RibbonFactory factory)
        {
            _factory = factory;
        }

        protected T GetRibbon<T>() where T : RibbonBase
        {
            return _factory.Ribbons.OfType<T>().FirstOrDefault();
        }
    }
}
