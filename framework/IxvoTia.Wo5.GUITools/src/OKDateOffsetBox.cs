/*
 * Date box whose value is a DateOffset: a time span measured from a start point chosen from
 * DateOffsets. The start point is picked from a checkable submenu added to the inherited date
 * context menu. CurrentOffset holds the choice, and AdjustCheckedState mirrors it in the menu.
 * Reading DateOffset_Value turns the typed date into a span relative to the start point's date;
 * writing it selects the start point and shows the resulting date as text. Both accessors build
 * the submenu first, so the items array exists before the checks are adjusted.
 */
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools
{
  public class OKDateOffsetBox : OKDateBox
  {
    #region DateOffsets
    /// <summary>
    /// Values are cast directly to DateOffset.OffsetStartPoint and back, so each number must equal
    /// the matching member there. Enum.GetValues lists them by value, so the menu shows Year (9)
    /// before HalfYear (10). Each Description becomes the menu text.
    /// </summary>
    enum DateOffsets
    {
      [Description("heute")]
      Day = 5,
      [Description("Anfang dieser Woche")]
      Week = 6,
      [Description("Anfang dieses Monats")]
      Month = 7,
      [Description("Anfang dieses Quartals")]
      QuarterYear = 8,
      [Description("Anfang dieses Halbjahres")]
      HalfYear = 10,
      [Description("Anfang dieses Jahres")]
      Year = 9
    }
    #endregion
    /// <summary>
    /// Starts at 0, which matches no member, so no menu item is checked until a value is set or an
    /// item is clicked.
    /// </summary>
    DateOffsets CurrentOffset;

    public OKDateOffsetBox()
    {

    }
    IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem[] items;
    IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenu itemsMenu;
    protected override void AddContextMenuDate()
    {
      base.AddContextMenuDate();
      // The offset items are built only once per menu; without this check every call from the
      // DateOffset_Value getter would append another submenu. The base builds a new menu when
      // the day has changed, and that one gets the items too.
      if (itemsMenu != ContextMenuDate)
      {
        var dom = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItems();
        dom.Items.Add(new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuHeading("relativen Datums-Offset berechnen von"));
        var dom2 = new List<IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem>();
        foreach (DateOffsets doe in Enum.GetValues(typeof(DateOffsets)))
        {
          var item = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem() { Tag = doe };
          AdjustText(item);
          item.Click += item_Click;
          dom.Items.Add(item);
          dom2.Add(item);
          // With AutoClose false, the menu stays open after a click and the moved check mark is
          // visible.
          item.AutoClose = false;
        }
        ContextMenuDate.Items.Add(dom);
        items = dom2.ToArray();
        itemsMenu = ContextMenuDate;
        AdjustCheckedState();
      }
    }
    void item_Click(object sender, EventArgs e)
    {
      var item = sender as IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem;
      // Tag holds the DateOffsets value the item was built for.
      CurrentOffset = (DateOffsets)item.Tag;
      AdjustCheckedState();
    }
    private void AdjustCheckedState()
    {
      foreach (var tmp in items)
      {
        if (tmp.Checked && !tmp.Tag.Equals(CurrentOffset))
        {
          tmp.Checked = false;
        }
        else if (!tmp.Checked && tmp.Tag.Equals(CurrentOffset))
        {
          tmp.Checked = true;
        }
      }
    }

    void AdjustText(IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem item)
    {
      item.Text = EnumProperties<DateOffsets>.GetDescription((DateOffsets)item.Tag);
    }

    public object Value
    {
      get
      {
        return DateOffset_Value;
      }
      set
      {
        DateOffset_Value = value as DateOffset;
      }
    }

    public DateOffset DateOffset_Value
    {
      get
      {
        AddContextMenuDate();

        // The start point's date is taken with a zero span. Example: if that date is the 1st and
        // Text parses as the 11th, the result holds a ten-day span from the same start point. Text
        // that does not parse gives a zero span.
        var startpoint = (DateOffset.OffsetStartPoint)CurrentOffset;
        var ds = new DateOffset(default(TimeSpan), startpoint);
        var alpha = ds.GetResultDateTime();
        TimeSpan phi;
        try
        {
          var phi1 = Text;
          var now = DateTime.Parse(phi1);
          phi = now.Subtract(alpha);
        }
        catch
        {
          phi = default(TimeSpan);
        }
        return new DateOffset(phi, startpoint);
      }
      set
      {
        // A null value, or any non-DateOffset passed through Value, becomes a zero-span DateOffset
        // built with the single-argument constructor.
        if (value == null)
        {
          value = new DateOffset(default(TimeSpan));
        }
        AddContextMenuDate();
        CurrentOffset = (DateOffsets)value.StartPoint;
        AdjustCheckedState();
        // The text holds the absolute date. A later read measures it against that day's
        // start-point date again.
        Text = value.GetResultDateTime().ToShortDateString();
      }
    }
  }
}
