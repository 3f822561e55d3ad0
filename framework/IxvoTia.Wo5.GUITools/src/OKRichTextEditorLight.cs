/*
 * A user control that pairs a rich text box with a toolbar for clipboard, font family, size,
 * color, bold, italic, underline and alignment, plus a spell-check side panel that can be switched
 * on. Toolbar commands format the current selection; a selection with mixed formatting is split
 * into uniform runs by ApplyComplexFontChanges, which calls the same handler back for each run
 * while a recursion lock is set. Selection changes flow the other way, through
 * RtfBox_SelectionChanged into the toolbar state, and the InsideSelectionChanged flag stops
 * ApplyFont from writing them back. Spell checks are delayed by a UI timer and run on a
 * thread-pool thread. A ticket marks the latest request, and the result is sent back to the UI
 * thread into the error list, from which suggestions are loaded on demand and dotted underlines
 * are drawn over the visible text. Ignored words sit in one locked dictionary that both threads
 * read.
 */
#pragma warning disable CA2214  // do not call overridable methods in constructors
#pragma warning disable CA1031  // generic exceptions catched


using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Data;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using IxvoTia.RegularExpression;
using IxvoTia.Wo5.GUITools.Controls.OKRichTextEditor;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Remoting.Helpers;




namespace IxvoTia.Wo5.GUITools {
  /// <summary>
  /// RichTextEditor based on OKRichTextBox with style switches for several fonts and colors and with Spelling-Check with suggestions
  /// </summary>

  public class OKRichTextEditorLight : UserControl, INotifyPropertyChanged {
    /// <summary>
    /// Toolbar height used by the last AdjustLayout run; an unforced call does nothing while the
    /// toolbar still has this height.
    /// </summary>
    private int ButtonBarHeight = 0;     // Adjust Layout

    #region PluginColorStyle
    /// <summary>
    /// Written into the size box at construction; it matches the first entry of the designer's size
    /// list and is above the minimum of 6 that GetFontSizeFromCmbBox enforces.
    /// </summary>
    private const int StandardFontSize = 8;

    /// <summary>
    /// Backing field for PluginStyle; Dispose clears it only after the base class has disposed the
    /// child controls.
    /// </summary>
    private PluginColorStyle _pcs = null;


    /// <summary>
    /// Every Plugin-Style must have its own instance of PluginColorStyle (See PluginFactory)
    /// </summary>
    public PluginColorStyle PluginStyle {
      get { return _pcs; }

      // Applied only when the instance changes, so assigning the same style again does no
      // restyling.
      internal set {

        //default handling for an owner draw control, requires own PluginColorStyle-Instance
        if (_pcs != value) {
          _pcs = value;
          ApplyPluginColorStyle(value);
        }
      }
    }

    #region Support for ContextMenus
    /// <summary>
    /// Each control that draws itself gets the same style instance passed on.
    /// </summary>
    private void ApplyPluginColorStyle(PluginColorStyle PCS) {
      // Combo boxes and list boxes are styled through StyleHelper, while the split buttons style
      // themselves; the toolbar check buttons and RtfBox are not passed the style here.
      StyleHelper.ActiveStyle(CmbBoxFont, PCS);
      StyleHelper.ActiveStyle(CmbBoxFontSize, PCS);
      BtnAccept.ActiveStyle(PCS);
      BtnIgnore.ActiveStyle(PCS);
      StyleHelper.ActiveStyle(LBPossibleErrors, PCS);
      StyleHelper.ActiveStyle(LBSuggestion, PCS);
      BtnVariables.ActiveStyle(PCS);

    }

    #endregion support for ContextMenus
    #endregion

    #region Spelling

    /// <summary>
    /// Created on demand by RtfBox_TextChanged and set back to null when spelling is switched off
    /// or the control is torn down; UserWorkItem_RefreshSpelling and the tick handler test it for
    /// null to know whether checks should still run.
    /// </summary>
    private System.Windows.Forms.Timer SpellingRefreshTimer;

    /// <summary>
    /// Identity of the most recently queued background check; null means no queued work item may
    /// run. It is written on the UI thread and compared and cleared on the pool thread.
    /// </summary>
    private object SpellingRefreshTicket = null;

    /// <summary>
    /// Pair handed to the thread pool: the text snapshot to check and the ticket it was queued
    /// with.
    /// </summary>
    private sealed class BackgroundSpellingContext {
      public string Text;
      public object Ticket;
      public BackgroundSpellingContext(string Text, object Ticket) {
        this.Text = Text;
        this.Ticket = Ticket;
      }
    }

    /// <summary>
    /// One underline segment in client coordinates of the rich text box; RtfBox_Paint gives both
    /// points the same Y.
    /// </summary>
    private struct ErrorMarker {
      public Point PosStart;
      public Point PosEnd;

      public void RenderMarkerInfo(Graphics g, Pen p) {
        // Draws one pixel below the stored Y and stops one pixel short of PosEnd.X; e.g. (10,20)
        // to (50,20) draws from (10,21) to (49,21).
        g.DrawLine(p, PosStart.X, PosStart.Y + 1, PosEnd.X - 1, PosEnd.Y + 1);
      }
    }

    /// <summary>
    /// Static and shared by every instance and thread; Regex matching does not change the instance,
    /// so the pool thread and the UI thread can both use it.
    /// </summary>
    private static readonly Regex WordSearch = new IxvoTia.RegularExpression.WordSearch();

    /// <summary>
    /// Runs once, before the first instance is created or any static member is used.
    /// </summary>
    static OKRichTextEditorLight() {
      RegisterWithAssemblyInfo.Register();
    }

    /// <summary>
    /// True while SetSpellingSuggestions rebinds the error list; LBPossibleErrors_Click then only
    /// shows an empty suggestion list instead of loading suggestions and moving the caret.
    /// </summary>
    private bool SpellingSelectionLock = false;


    /// <summary>
    /// Hooked to Validated of both the wrapper and its inner RichTextBox, so it can run twice for
    /// one focus change; the second run finds the selection already collapsed and does nothing.
    /// </summary>
    private void RtfBox_LostFocus(object sender, EventArgs e)
    {
      // When focus leaves the whole control the selection is collapsed to its end, so a kept
      // selection is not shown highlighted. (Mono validates also while the form disposes its controls: then there is no form.)
      // Asked is the container that holds the editor (a split container around it keeps its own active control, the form's
      // is then that container), so a click on Bold or into the font size box keeps the selection it formats.
      if (this.FindForm() != null && this.Parent.GetContainerControl() is ContainerControl Container && Container.ActiveControl != this && RtfBox.SelectionLength > 0) { RtfBox.Select(RtfBox.SelectionStart + RtfBox.SelectionLength, 0); }
    }

    /// <summary>
    /// Turns spelling on or off. The service and context menu are created on first use; if the
    /// service cannot be created the button is switched off and disabled. Turning off collapses the
    /// panel, disposes the service and unhooks the timer and events that only spelling needs.
    /// </summary>
    private void BtnSpellCheck_CheckedChanged(object sender, EventArgs e) {
      RtfBox.Focus();
      // Layout stays suspended across all panel changes and is resumed with a full layout in the
      // finally block, even when creating the service throws.
      this.SuspendLayout();

      // The finally block sets the default cursor back on every path.
      Cursor.Current = Cursors.WaitCursor;

      try {
        if (BtnSpellCheck.Checked) {

          // The service and its context menu are created only while _Speller is null; each
          // creation also replaces the editor's context menu with a new, empty one.
          if (_Speller == null) {
            _Speller = SpellingService.CreateService();
            RtfBox.KryptonContextMenu = new KryptonContextMenu();
            // The menu is filled afresh by RtfBox_ContextMenuShowing each time it opens, so it
            // starts empty here.
            RtfBox.KryptonContextMenu.Opening += new CancelEventHandler(RtfBox_ContextMenuShowing);
          }

          // Speller returns null when the button is unchecked, so it also guards against the
          // service being missing.
          if (this.Speller != null) {
            // Shows the side panel with a 5 pixel splitter.
            this.SplitContainer0.SplitterWidth = 5;
            this.SplitContainer0.Panel2Collapsed = false;

            // 200 matches the width threshold in AdjustLayout, so a panel at its minimum width
            // gets the narrow layout.
            this.SplitContainer0.Panel2MinSize = 200;

            // Underlines are redrawn whenever the box reports that its displayed content changed,
            // and edits start the delay timer through TextChanged.
            this.RtfBox.DisplayedContentChanged += new EventHandler(RtfBox_Paint); ;
            this.RtfBox.TextChanged += new EventHandler(RtfBox_TextChanged);

            // The first check runs after the current event has finished, once the panel layout is
            // applied.
            this.BeginInvoke(new System.Threading.ThreadStart(this.RefreshSpellingChecker));
          } else {
            // Without a service the button is unchecked and disabled, so spelling cannot be
            // switched on again for this control.
            BtnSpellCheck.Checked = false;
            BtnSpellCheck.Enabled = false;
          }
        } else {
          // Collapses the side panel and removes its splitter width and minimum size.
          this.SplitContainer0.SplitterWidth = 0;
          this.SplitContainer0.Panel2Collapsed = true;
          this.SplitContainer0.Panel2MinSize = 0;

          if (this.Speller != null) {
            ((IDisposable)this._Speller).Dispose();
            this._Speller = null;
          }

          // Clearing the timer field also makes queued work items skip their check, because
          // UserWorkItem_RefreshSpelling requires a timer.
          if (this.SpellingRefreshTimer != null) {
            this.SpellingRefreshTimer.Enabled = false;
            this.SpellingRefreshTimer.Tick -= this.SpellingRefreshTimer_Tick;
            this.SpellingRefreshTimer = null;
          }

          // Removing a handler that was never added has no effect in C#, so the constructor's
          // first call with spelling off passes through here without earlier subscriptions.
          this.RtfBox.DisplayedContentChanged -= this.RtfBox_Paint;

          this.RtfBox.TextChanged -= this.RtfBox_TextChanged;
        }

        // Forced, because only the split container's panels changed here and the toolbar height
        // may be the same as before.
        AdjustLayout(true);

      } finally {
        Cursor.Current = Cursors.Default;
        this.ResumeLayout(true);
      }
    }

    /// <summary>
    /// Debounce for background spelling: every edit stops and restarts one 2000 ms timer, so a
    /// check runs only after two seconds without typing.
    /// </summary>
    private void RtfBox_TextChanged(object sender, EventArgs e) {
      // True whenever a timer object exists, even while it is stopped.
      bool AlreadyRunning = (this.SpellingRefreshTimer != null);

      // Stopping the timer and enabling it again below restarts the full interval, which is what
      // delays the check until typing pauses.
      if (AlreadyRunning) this.SpellingRefreshTimer.Enabled = false;

      // While the control or its form is being torn down, the timer is disposed instead of
      // restarted, so no tick arrives after disposal.
      if (this.Disposing ||
          this.IsDisposed ||
          !(this.FindForm() is Form f) ||
          f.Disposing || f.IsDisposed) {
        if (AlreadyRunning) {
          this.SpellingRefreshTimer.Dispose();
          this.SpellingRefreshTimer = null;
        }
        return;
      }

      if (!AlreadyRunning) {
        // Created here on the UI thread, so its Tick also runs on the UI thread.
        this.SpellingRefreshTimer = new System.Windows.Forms.Timer();
        this.SpellingRefreshTimer.Interval = 2000;
        this.SpellingRefreshTimer.Tick += this.SpellingRefreshTimer_Tick;
      }

      this.SpellingRefreshTimer.Enabled = true;
    }

    /// <summary>
    /// The timer is one-shot: it is switched off before the work item is queued and only a later
    /// text change switches it on again.
    /// </summary>
    private void SpellingRefreshTimer_Tick(object sender, EventArgs e) {
      // A tick that arrives after the field was cleared falls through to clear the ticket.
      if (this.SpellingRefreshTimer != null) {
        this.SpellingRefreshTimer.Enabled = false;

        if (Speller != null &&
            !this.Disposing &&
            !this.IsDisposed) {
          // The text is read on the UI thread and handed over in the context, so the worker never
          // touches the RichTextBox for its input.
          System.Threading.WaitCallback Handler = UserWorkItem_RefreshSpelling;
          var Text = this.RtfBox.Text;
          // Only the object's identity matters: the worker compares it by reference.
          var Ticket = new InvokeTicket();
          // Storing a fresh ticket here marks every earlier queued work item as outdated, because
          // they compare their own ticket against this field.
          this.SpellingRefreshTicket = Ticket;
          // The worker gets a snapshot, so edits made while it runs are checked only on the next
          // tick.
          System.Threading.ThreadPool.QueueUserWorkItem(Handler, new BackgroundSpellingContext(Text, Ticket));
          return;
        }
      }

      // Reached when no check is queued; clearing the ticket drops any work item that is still
      // waiting.
      this.SpellingRefreshTicket = null;
    }

    /// <summary>
    /// Runs on a thread-pool thread. Only the work item whose ticket is still the current one goes
    /// on, so a newer tick supersedes older queued checks; clearing the ticket makes the same
    /// context a one-time pass.
    /// </summary>
    private void UserWorkItem_RefreshSpelling(object context) {
      // Both sides are typed object, so == compares references: only the exact instance stored by
      // the latest tick matches.
      if ((context is BackgroundSpellingContext) &&
          ((BackgroundSpellingContext)context).Ticket == this.SpellingRefreshTicket) {
        this.SpellingRefreshTicket = null;
        if (this.Speller != null &&
            this.SpellingRefreshTimer != null &&
            !this.Disposing &&
            !this.IsDisposed) {
          // Runs the check on this pool thread with the snapshot taken on the UI thread;
          // RefreshSpellingChecker sends the result back to the UI thread itself.
          this.RefreshSpellingChecker(((BackgroundSpellingContext)context).Text);
        }
      }
    }

    /// <summary>
    /// Draws the red dotted underlines for listed errors, limited to the visible character range. A
    /// task finds matches in parallel per error word while this UI thread dequeues and draws them
    /// until the task is done and the queue is empty.
    /// </summary>
    private void RtfBox_Paint(object sender, System.EventArgs e) {

      // Errors come from the bound list, so underlines follow the last published check and not
      // necessarily the current text.
      if (LBPossibleErrors.Items.Count > 0) {
        var Text = RtfBox.Text;
        // -1 when the text is empty.
        int LastCharIndex = Text.Length - 1;

        // The visible range is read once on the UI thread and shared by all search work.
        int FirstVisible = RtfBox.DisplayedTextCharIndex_First;
        int LastVisible = RtfBox.DisplayedTextCharIndex_Last;

        // Filled by the pool threads and emptied by this thread; ConcurrentQueue allows both at
        // once.
        var Matches = new ConcurrentQueue<System.Tuple<int, int>>(); // StartIndex, EndIndex

        // The error list is enumerated from pool threads while this UI thread stays in the drawing
        // loop below until the task completes.
        var t = Task.Run(() => {
          System.Threading.Tasks.Parallel.ForEach(LBPossibleErrors.Items.OfType<SpellingResult>(), (item) => {
            var sr = item;
            int WordLength = sr.Word.Length;
            // Search window ends one word length past the last visible character, capped at the
            // text end, so a word cut off at the bottom edge still matches.
            int Limit = Math.Min(LastVisible + WordLength, LastCharIndex + 1);
            // Word boundaries on both sides of the escaped word; e.g. 'Hauss' is found in 'ein
            // Hauss.' but not inside 'Haussegen'. Case is ignored here, while the Find calls
            // elsewhere in this class match case exactly.
            var rx = new Regex("\\b" + Regex.Escape(sr.Word) + "\\b", RegexOptions.Multiline | RegexOptions.IgnoreCase);

            // Searches only the window from FirstVisible up to Limit.
            var m = rx.Match(Text, FirstVisible, Limit - FirstVisible);

            // A failed match reports index 0, but the loop tests m.Success first.
            int Index = m.Index;
            // Last is the exclusive end index of the word; e.g. a match at 40 for a 5-letter word
            // gives (40, 45).
            int Last = Math.Max(Index, FirstVisible) + WordLength;

            while (m.Success && Index != -1) {    // there might be more 'Matches' than a FirstOrDefault
              Matches.Enqueue(new Tuple<int, int>(Index, Last));
              // Stops once the next word could not end inside the visible range, so off-screen
              // text is not searched.
              if (Last + WordLength - 1 > LastVisible) break;
              // The next search starts at the previous exclusive end, so overlapping hits are not
              // reported.
              m = rx.Match(Text, Last, Limit - Last);

              Index = m.Index;
              // After a successful match Index is at least Last, so this is Index plus the word
              // length.
              Last = Math.Max(Index, Last) + WordLength;
            }
          });
        });

        // Drawing through CreateGraphics happens outside the box's paint cycle, so a later repaint
        // of the box paints over these underlines.
        using (var g = RtfBox.RichTextBox.CreateGraphics()) {
          using (var p = new Pen(Brushes.Red)) {
            // Underline Y for each line number, so each line's position is looked up once for each
            // paint.
            var Lineheights = new Dictionary<int, int>();

            // Polls rather than waits, so underlines appear as soon as each match is queued.
            while (Matches.Count > 0 || !t.IsCompleted) {
              Tuple<int, int> m;
              // An empty queue while the task still runs just loops back to check again.
              if (Matches.TryDequeue(out m)) {

                int cmin = m.Item1;
                int cmax = m.Item2;

                // Line of the word's first character; a word wrapped across lines is underlined at
                // its first line's Y.
                int ln = RtfBox.GetLineFromCharIndex(cmin);
                int Lineheight;

                var pos = RtfBox.GetPositionFromCharIndex(cmin);
                lock (Lineheights) {
                  // The Y of the first character of the next line serves as the underline position
                  // for this line and is cached per line; on the last line the height of the
                  // formatted range is used instead.
                  if (!Lineheights.TryGetValue(ln, out Lineheight)) {
                    int i = RtfBox.GetFirstCharIndexFromLine(ln + 1);
                    if (i != -1) {
                      Lineheight = RtfBox.GetPositionFromCharIndex(i).Y;
                    } else {
                      Lineheight = RtfBox.GetFormatRange(cmin, cmax).Height;
                    }
                    Lineheights.Add(ln, Lineheight);
                  }
                }

                var em = new ErrorMarker();
                // The next line's top Y is used directly, so with the one-pixel offset in
                // RenderMarkerInfo the dots sit just below it; e.g. a next line at Y 34 gives dots
                // at Y 35.
                em.PosStart = new Point(pos.X, Lineheight);
                // Ending at LastCharIndex + 1 keeps the position lookup inside the text when the
                // word ends the document.
                em.PosEnd = new Point(RtfBox.GetPositionFromCharIndex(cmax <= LastCharIndex ? cmax : LastCharIndex + 1).X, Lineheight);
                // The dot style is set on the one shared pen before each segment is drawn.
                p.DashStyle = DashStyle.Dot;
                em.RenderMarkerInfo(g, p);
              }
            }
          }
        }
      }
    }

    private void RefreshSpellingChecker() {
      // Checks the current text on the calling thread; used through BeginInvoke after switching on
      // and directly after the ignore list is cleared.
      this.RefreshSpellingChecker(this.RtfBox.Text);
    }

    /// <summary>
    /// Signature used to send SetSpellingSuggestions to the UI thread with BeginInvoke.
    /// </summary>
    private delegate void SetSpellingSuggestionsInvoker(List<SpellingResult> Suggestions);

    /// <summary>
    /// Rebinds the error list and tries to keep the selected index. The lock stops the list's
    /// selection events from loading suggestions during the rebind; the previous lock state is
    /// restored so nested calls keep their outer value.
    /// </summary>
    private void SetSpellingSuggestions(List<SpellingResult> Suggestions) {

      bool f = this.SpellingSelectionLock;
      this.SpellingSelectionLock = true;
      try {
        int i = LBPossibleErrors.SelectedIndex;
        // A new binding source is bound each time; Ignore relies on this by casting DataSource
        // back to OKBindingSource and its List back to List<SpellingResult>.
        LBPossibleErrors.DataSource = null;

        var bs = new OKBindingSource();
        bs.DataSource = Suggestions;

        LBPossibleErrors.DataSource = bs;
        // Items show their Word property.
        LBPossibleErrors.DisplayMember = "Word";

        // An index of -1 or one past the new list end is not restored.
        if (i < Suggestions.Count) { LBPossibleErrors.SelectedIndex = i; }

      } finally {

        this.SpellingSelectionLock = f;

      }
      // Called after the lock is released so the suggestion list and underlines follow the final
      // selection.
      LBPossibleErrors_Click(null, null);

      // Redraws underlines for the new list right away instead of waiting for the next content
      // change.
      RtfBox_Paint(null, null);
    }
    #endregion Spelling


    /// <summary>
    /// Set when spelling is first switched on; the context menu handler reads this field directly,
    /// while the other code goes through Speller.
    /// </summary>
    private ISpellingService _Speller;

    private IxvoTia.Wo5.GUITools.Controls.OKRichTextEditor.ISpellingService Speller {
      get {
        // Gives access to the service only while spell checking is switched on; _Speller may still
        // hold an instance when this returns null.
        if (BtnSpellCheck.Checked == false) return null; else return _Speller;
      }
    }

    /// <summary>
    /// Character index at which LBPossibleErrors_Click last found the selected error, -1 when Find
    /// found nothing; BtnAccept_Click replaces text only while the caret is still there.
    /// </summary>
    private int SuggestingIndex = 0;


    #region IgnoreWords

    /// <summary>
    /// Equality and hash use only the word, so removing an item from a bound list finds it by word
    /// regardless of its suggestion list. Suggestions is a shared list reference, so filling it
    /// through a copy of the struct fills it for the copy in the list too.
    /// </summary>
    private struct SpellingResult {

      /// <summary>
      /// Set only by the constructor.
      /// </summary>
      private string _Word;
      private List<string> _Suggestions;

      public SpellingResult(string Word, List<string> Suggestions) {
        _Word = Word;
        _Suggestions = Suggestions;
      }

      public string Word { get { return _Word; } }
      public List<string> Suggestions { get { return _Suggestions; } }

      public override bool Equals(object obj) {
        // E.g. two results for 'Hauss' with different suggestion lists compare equal.
        return obj is SpellingResult && String.Equals(_Word, ((SpellingResult)obj)._Word);
      }

      public override int GetHashCode() {
        // A null word hashes like an empty one, matching String.Equals treating two nulls as
        // equal.
        if (String.IsNullOrEmpty(_Word)) {
          return String.Empty.GetHashCode();
        } else {
          return _Word.GetHashCode();
        }
      }
    }

    #endregion IgnoreWords


    #region Accept
    /// <summary>
    /// The accept menu is rebuilt each time the button gets focus.
    /// </summary>
    private void BtnAccept_GotFocus(object sender, EventArgs e) {
      CreateAcceptContextMenuItems();
    }

    private void CreateAcceptContextMenuItems() {
      // Cleared first, so repeated focus does not add the entries again.
      BtnAccept.KitContextMenuItems.Items.Clear();

      BtnAccept.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("Übernehmen"));
      // Accept casts the clicked item's Tag to Local_SpellContextMenuIdentifiers, so these
      // identifiers choose between one occurrence and all.
      BtnAccept.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Korrektur für einen Eintrag übernehmen (Voreinstellung)", Local_SpellContextMenuIdentifiers.Accept_ForSingle, Accept));
      BtnAccept.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Korrektur für alle Vorkommen übernehmen", Local_SpellContextMenuIdentifiers.Accept_ForAll, Accept));
    }
    #endregion

    #region Ignore
    private void BtnIgnore_GotFocus(object sender, EventArgs e) {
      CreateIgnoreContextMenuItems();
    }

    private void CreateIgnoreContextMenuItems() {
      BtnIgnore.KitContextMenuItems.Items.Clear();


      BtnIgnore.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("Ignorieren"));
      BtnIgnore.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Korrektur für alle Vorkommen ignorieren (Voreinstellung)", Local_SpellContextMenuIdentifiers.Ignore_ForAll, Ignore));
      KryptonContextMenuItem ShowIgnoredItem;
      // The item that shows ignored errors again is clickable only while IgnoreWords has entries;
      // otherwise it gets no identifier or handler and is disabled.
      if (IgnoreWords != null && IgnoreWords.Count > 0) {
        ShowIgnoredItem = CMCHelper.CreateItem("Ignorierte Fehler wieder anzeigen", Local_SpellContextMenuIdentifiers.Clear_TempGlobalIgnores, Ignore);
      } else {
        ShowIgnoredItem = CMCHelper.CreateItem("Ignorierte Fehler wieder anzeigen", (object)null, (EventHandler)null);
        ShowIgnoredItem.Enabled = false;
      }
      BtnIgnore.KitContextMenuItems.Items.Add(ShowIgnoredItem);
    }
    #endregion Ignore
    /// <summary>
    /// Helper for the accept and ignore button menus; the editor's context menu handler makes its
    /// own local helper.
    /// </summary>
    private ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();

    // ### constructor and class-stuff ###
    private enum Local_SpellContextMenuIdentifiers {
      /// <summary>
      /// Values are stored in menu item Tags. Accept handles the two Accept values; Ignore handles
      /// Ignore_ForAll and Clear_TempGlobalIgnores and does nothing for the other three.
      /// </summary>
      Accept_ForSingle,
      Accept_ForAll,
      Ignore_ForSingle,
      Ignore_ForSingle_AddToDic,
      Ignore_ForAll,
      Ignore_ForAll_AddToDic,
      Clear_TempGlobalIgnores
    }


    public OKRichTextEditorLight() {

      // Layout is held while the designer controls are created and scaling is set.
      this.SuspendLayout();

      InitializeComponent();

      // Set after InitializeComponent, replacing the Inherit mode it assigns; 96 DPI is the design
      // baseline for scaling.
      this.AutoScaleDimensions = new SizeF(96F, 96F);
      this.AutoScaleMode = AutoScaleMode.Dpi;

      // Resumed without a layout pass; the handlers below are wired before the first layout.
      this.ResumeLayout(false);

      #region ButtonBarCommands

      // InitializeComponent links the buttons to these commands through KryptonCommand, so a
      // button click reaches the handlers through Execute.
      CmdCut.Execute += new System.EventHandler(CmdCut_Execute);
      CmdCopy.Execute += new System.EventHandler(CmdCopy_Execute);
      CmdPaste.Execute += new System.EventHandler(CmdPaste_Execute);
      CmdBold.Execute += new System.EventHandler(CmdBold_Execute);
      CmdItalic.Execute += new System.EventHandler(CmdItalic_Execute);
      CmdUnderline.Execute += new System.EventHandler(CmdUnderline_Execute);
      CmdAlignLeft.Execute += new System.EventHandler(CmdAlignLeft_Execute);
      CmdAlignCenter.Execute += new System.EventHandler(CmdAlignCenter_Execute);
      CmdAlignRight.Execute += new System.EventHandler(CmdAlignRight_Execute);

      #endregion ButtonBarCommands

      #region SpellCheck

      CmdSpellCheck.Visible = true;

      #endregion SpellCheck
      // Later toggles of the button go through the same handler that the next line calls directly
      // for the starting state.
      BtnSpellCheck.CheckedChanged += new System.EventHandler(BtnSpellCheck_CheckedChanged);
      // Called once so the spell-check layout matches the button's initial state.
      BtnSpellCheck_CheckedChanged(null, EventArgs.Empty);

      #region Internal Events

      // The handler ignores its arguments, so it serves both splitter moves and size changes.
      SplitContainer0.SplitterMoved += new SplitterEventHandler(SplitContainer0_SizeChanged); //to adjust Layout of Spellchecking Container


      #endregion Internal Events

      #region Fonts
      // The color button starts with the editor's text color.
      BtnSplitFont.SelectedColor = RtfBox.ForeColor;

      // A click applies the color now shown on the button; SelectedColorChanged applies a newly
      // picked one.
      this.BtnSplitFont.Click += this.BtnSplitFont_Click;

      this.BtnSplitFont.SelectedColorChanged += this.BtnSplitFont_SelectedColorChanged;

      InstalledFontCollection fonts = new InstalledFontCollection();
      // Bound to every installed family with its Name shown, so SelectedValue is a FontFamily,
      // which ApplyFont casts.
      CmbBoxFont.DataSource = fonts.Families;
      CmbBoxFont.DisplayMember = "Name";

      CmbBoxFont.SelectedText = RtfBox.SelectionFont.Name;
      // The size box starts at 8 whatever the editor's font is, and InitializeComponent gives
      // RtfBox a 9 point Segoe UI font.
      CmbBoxFontSize.Text = StandardFontSize.ToString();

      // Handlers are attached after the starting values are set, so setting those values applies
      // no font.
      CmbBoxFont.SelectedValueChanged += this.ApplyFont;
      CmbBoxFont.DropDownClosed += this.ApplyFont_Refresh;

      CmbBoxFontSize.SelectedIndexChanged += this.ApplyFont;
      CmbBoxFontSize.DropDownClosed += this.ApplyFont_Refresh;
      // Leaving the size box applies a typed size that no list selection reported.
      CmbBoxFontSize.Leave += this.ApplyFont;


      #endregion Fonts

      #region Event Handlers

      // A toolbar resize lays out again only when its height changed; a split container resize
      // does so only with spelling on.
      ButtonBar.SizeChanged += new EventHandler(ButtonBar_SizeChanged);
      SplitContainer0.SizeChanged += new EventHandler(SplitContainer0_SizeChanged);


      // BtnSpecUebernehmen, the header button, and a double click on a suggestion go through the
      // same checks as BtnAccept.
      BtnAccept.Click += new EventHandler(BtnAccept_Click);
      LBSuggestion.ListBox.MouseDoubleClick += new MouseEventHandler(LBSuggestion_MouseDoubleClick);
      BtnSpecUebernehmen.Click += new EventHandler(BtnAccept_Click);
      BtnAccept.GotFocus += new EventHandler(BtnAccept_GotFocus);

      // The header ignore button shares the handler with BtnIgnore.
      BtnIgnore.Click += new EventHandler(BtnIgnore_Click);
      BtnSpecIgnore.Click += new EventHandler(BtnIgnore_Click);
      BtnIgnore.GotFocus += new EventHandler(BtnIgnore_GotFocus);

      // The designer also hooks SelectedIndexChanged to this handler, so moving through the list
      // with the keyboard loads suggestions too.
      LBPossibleErrors.ListBox.Click += new EventHandler(LBPossibleErrors_Click);

      RtfBox.Validated += RtfBox_LostFocus;
      RtfBox.RichTextBox.Validated += RtfBox_LostFocus;


      #endregion Internal Event Handlers
    }



    #region LayoutAdjusting

    private void SplitContainer0_SizeChanged(object sender, EventArgs e) {
      if (BtnSpellCheck.Checked) {
        // Forced, because the toolbar height usually stays the same when only the split changes.
        this.AdjustLayout(true);
      }
    }

    private void ButtonBar_SizeChanged(object sender, EventArgs e) {
      // Unforced, so only a change in toolbar height leads to a new layout.
      this.AdjustLayout(false);
    }

    /// <summary>
    /// Places the split container below the toolbar, which may wrap onto several rows. Only redone
    /// when the toolbar height changed or when forced.
    /// </summary>
    private void AdjustLayout(bool ForceLayout) {
      // The non-short-circuit | evaluates both sides, with the same result as ||; e.g. the toolbar
      // wrapping onto a second row changes its height and triggers a layout.
      if (ButtonBar.Height != this.ButtonBarHeight | ForceLayout) {
        this.SuspendLayout();

        try {
          // The split container fills the space under the toolbar; e.g. a 495 pixel tall control
          // with a 72 pixel toolbar gives a 423 pixel container at Y 72.
          SplitContainer0.Top = ButtonBar.Height;
          SplitContainer0.Left = 0;
          SplitContainer0.Width = this.Width;
          SplitContainer0.Height = this.Height - ButtonBar.Height;
          SplitContainer0.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
          // Stored so that the next unforced call can skip when nothing changed.
          this.ButtonBarHeight = ButtonBar.Height;

          if (BtnSpellCheck.Checked) {
            // The border edges frame the panel on all four sides; the table is undocked first and
            // docked to Fill again below where the layout needs it.
            TLSpellCheck.Dock = DockStyle.None;
            this.BESpellCheck_T.Dock = DockStyle.Top;
            this.BESpellCheck_R.Dock = DockStyle.Right;
            this.BESpellCheck_B.Dock = DockStyle.Bottom;
            this.BESpellCheck_L.Dock = DockStyle.Left;

            // Above 300 pixels with a narrow panel (at most 200) the suggestions span both columns
            // and the header accept button is shown; with a wider panel the table keeps a fixed
            // 300 pixel height.
            if (SplitContainer0.Height > 300) {
              if (SplitContainer0.Panel2.Width <= 200) {
                TLSpellCheck.SetColumnSpan(LBSuggestion, 2);
                BtnSpecUebernehmen.Visible = true;
                TLSpellCheck.Dock = DockStyle.Fill;
              } else {
                TLSpellCheck.SetColumnSpan(LBSuggestion, 1);
                BtnSpecUebernehmen.Visible = false;
                TLSpellCheck.Top = 1;
                TLSpellCheck.Left = 1;
                TLSpellCheck.Height = 300;
                // Width leaves 2 pixels for the border edges plus the panel padding.
                TLSpellCheck.Width = SplitContainer0.Panel2.Width - 2 - (SplitContainer0.Panel2.Padding.Left + SplitContainer0.Panel2.Padding.Right);
                TLSpellCheck.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
              }
            } else {
              // Under 300 pixels the side buttons are kept only with at least 210 pixels of height
              // and more than 200 of width.
              if (SplitContainer0.Height >= 210 && SplitContainer0.Panel2.Width > 200) {
                TLSpellCheck.SetColumnSpan(LBSuggestion, 1);
                BtnSpecUebernehmen.Visible = false;

              } else {
                TLSpellCheck.SetColumnSpan(LBSuggestion, 2);
                BtnSpecUebernehmen.Visible = true;
              }
              // Both short-panel cases fill the panel.
              TLSpellCheck.Dock = DockStyle.Fill;
            }
          }

          // Drop-down lists are as wide as the boxes; e.g. the font box is 150 wide while its
          // designer drop-down width is 121.
          CmbBoxFont.DropDownWidth = CmbBoxFont.Width;
          CmbBoxFontSize.DropDownWidth = CmbBoxFontSize.Width;
        } finally {
          this.ResumeLayout(true);
        }
      }
    }
    #endregion Layout

    #region Visual Colors
    [Browsable(true), Description("BackColor from Splitter"), Category("KIT")]
    public Color BackColor_Splitter {
      // Maps to the first back color of the separator in the split container's common state.
      get { return this.SplitContainer0.StateCommon.Separator.Back.Color1; }
      set {
        if (value != this.SplitContainer0.StateCommon.Separator.Back.Color1) {
          this.SplitContainer0.StateCommon.Separator.Back.Color1 = value;
          // PropertyChanged is raised only for a real change of value.
          if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs("BackColor_Splitter"));
        }
      }
    }

    [Browsable(true), Description("BackColor from TLSpellCheck"), Category("KIT")]
    public Color BackColor_TLSpellCheck {
      // Passes straight through to the spell-check table.
      get { return TLSpellCheck.BackColor; }
      set {
        if (value != TLSpellCheck.BackColor) {
          TLSpellCheck.BackColor = value;
          if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs("BackColor_TLSpellCheck"));
        }
      }
    }

    [Browsable(true), Description("BackColor from ButtonBar"), Category("KIT")]
    public Color BackColor_ButtonBar {
      // Passes straight through to the toolbar panel.
      get { return ButtonBar.BackColor; }
      set {
        if (value != ButtonBar.BackColor) {
          ButtonBar.BackColor = value;
          if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs("BackColor_ButtonBar"));
        }
      }
    }
    #endregion VisualColors

    #region properties

    [Bindable(true), Browsable(true), Description("(Binding-)Access to the RichText inside the Editors Document. Setting this Property changes the actual Documents content and converts if needed from plain-Text to RTF-Text!"), Category("KIT.Data")]
    public string RtfExt {
      get { return RtfBox.RtfExt; }
      set {
        // Equal values are not written again; after a write the toolbar is refreshed from the new
        // selection format.
        if (value != RtfBox.RtfExt) {
          this.RtfBox.RtfExt = value;
          RefreshEditorState();
          if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs("RtfExt"));
        }
      }
    }

    /// <summary>
    /// Handlers go straight onto RtfBox.TextChanged, so they fire on every text change, not only on
    /// writes to RtfExt.
    /// </summary>
    public event EventHandler RtfExtChanged {
      // delegating events
      add { this.RtfBox.TextChanged += value; }
      remove { this.RtfBox.TextChanged -= value; }
    }
    /// <summary>
    /// (Binding-)Access to the RichText inside the Editors Document. Setting this Property changes the actual Documents content without format-Conversation!
    /// </summary>
    [Bindable(true), Browsable(true), Description("(Binding-)Access to the RichText inside the Editors Document. Setting this Property changes the actual Documents content!"), Category("KIT.Data")]
    public string Rtf {
      get { return RtfBox.Rtf; }
      set {
        // Same pattern as RtfExt, but the value goes into the box's Rtf without conversion.
        if (value != RtfBox.Rtf) {
          this.RtfBox.Rtf = value;
          RefreshEditorState();
          if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs("Rtf"));
        }
      }
    }

    /// <summary>
    /// Same underlying event as RtfExtChanged and TextChanged.
    /// </summary>
    public event EventHandler RtfChanged {
      // delegating events
      add { this.RtfBox.TextChanged += value; }
      remove { this.RtfBox.TextChanged -= value; }
    }

    /// <summary>
    /// (Binding-)Access to the RichText inside the editor without formating. Setting this Property changes the actual Documents content!
    /// </summary>
    [Bindable(true), Browsable(true), Description("(Binding-)Access to the RichText inside the Editors Document. Setting this Property changes the actual Documents content!"), Category("KIT.Data")]
    public string Text {
      // Declared without override, so it hides the inherited Text and maps to the box's plain
      // text.
      get { return this.RtfBox.Text; }
      set {
        if (value != this.RtfBox.Text) {
          this.RtfBox.Text = value;
          this.RefreshEditorState();
          if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs("Text"));
        }
      }
    }

    /// <summary>
    /// Hides the inherited TextChanged event and forwards to the box's TextChanged, like
    /// RtfChanged.
    /// </summary>
    public event EventHandler TextChanged {
      // delegating events
      add { this.RtfBox.TextChanged += value; }
      remove { this.RtfBox.TextChanged -= value; }
    }
    #endregion properties

    #region ButtonBarCommand Event Handlers

    /// <summary>
    /// Focus moves back to the editor when the toolbar button took it, so the command works on the
    /// editor's selection.
    /// </summary>
    private void CmdCopy_Execute(object sender, EventArgs e) {
      if (BtnCopy.Focused) RtfBox.Focus();
      try {
        // Any clipboard failure is shown in a message box instead of being passed on.
        RtfBox.Copy();
      } catch (Exception) {
        System.Windows.Forms.MessageBox.Show("Dieser Bereich kann nicht kopiert werden.", "office freund", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void CmdCut_Execute(object sender, EventArgs e) {
      if (BtnCut.Focused) RtfBox.Focus();
      try {
        RtfBox.Cut();
      } catch {
        System.Windows.Forms.MessageBox.Show("Dieser Bereich kann nicht ausgeschnitten werden.", "office freund", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void CmdPaste_Execute(object sender, EventArgs e) {
      if (BtnPaste.Focused) RtfBox.Focus();
      try {
        RtfBox.Paste();
      } catch {
        System.Windows.Forms.MessageBox.Show("Bei dem Versuch aus der Zwischenablage einzufügen ist ein Fehler aufgetreten.", "office freund", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Public fields, created in InitializeComponent and linked to their buttons there.
    /// </summary>
    public OKCommand CmdCut;
    public OKCommand CmdCopy;
    public OKCommand CmdPaste;
    public OKCommand CmdFont;
    public OKCommand CmdBold;
    private void CmdBold_Execute(object sender, EventArgs e) {
      if (BtnBold.Focused) RtfBox.Focus();
      try {
        Font SelectionFont;
        // With a collapsed selection, or when called back from ApplyComplexFontChanges for a
        // uniform run, the style bit is set or cleared on the current font; otherwise the
        // selection is split into uniform runs first.
        if (this.ApplyComplexFontChanges_RecursionLock || RtfBox.SelectionLength == 0) {
          SelectionFont = RtfBox.SelectionFont;
          // Whether bold is set or cleared follows BtnBold.Checked, not the run's current style,
          // so every run of a mixed selection ends up the same.
          FontStyle style = CreateFontStyle(RtfBox.SelectionFont.Style, FontStyle.Bold, BtnBold.Checked);
          this.RtfBox.SelectionFont = new Font(SelectionFont.FontFamily, SelectionFont.Size, style);
        } else {
          // Passes itself as the handler, so each uniform run comes back through the first branch.
          this.ApplyComplexFontChanges(sender, new EventHandler(this.CmdBold_Execute));
        }
      } catch (Exception ex) {
        // Failures are shown as a message and not passed on.
        System.Windows.Forms.MessageBox.Show(ex.Message.ToString(), "Fehler");
      }
    }

    public OKCommand CmdItalic;
    private void CmdItalic_Execute(object sender, EventArgs e) {
      if (BtnItalic.Focused) RtfBox.Focus();
      try {
        Font SelectionFont;
        // Same pattern as CmdBold_Execute, for the italic bit.
        if (this.ApplyComplexFontChanges_RecursionLock || RtfBox.SelectionLength == 0) {
          SelectionFont = RtfBox.SelectionFont;
          FontStyle style = CreateFontStyle(RtfBox.SelectionFont.Style, FontStyle.Italic, BtnItalic.Checked);
          this.RtfBox.SelectionFont = new Font(SelectionFont.FontFamily, SelectionFont.Size, style);
        } else {
          this.ApplyComplexFontChanges(sender, new EventHandler(this.CmdItalic_Execute));
        }
      } catch (Exception ex) {
        System.Windows.Forms.MessageBox.Show(ex.Message.ToString(), "Fehler");
      }
    }

    public OKCommand CmdUnderline;
    private void CmdUnderline_Execute(object sender, EventArgs e) {
      if (BtnUnderlined.Focused) RtfBox.Focus();
      try {
        Font SelectionFont;
        // Same pattern as CmdBold_Execute, for the underline bit.
        if (this.ApplyComplexFontChanges_RecursionLock || RtfBox.SelectionLength == 0) {
          SelectionFont = RtfBox.SelectionFont;
          FontStyle style = CreateFontStyle(RtfBox.SelectionFont.Style, FontStyle.Underline, BtnUnderlined.Checked);
          this.RtfBox.SelectionFont = new Font(SelectionFont.FontFamily, SelectionFont.Size, style);
        } else {
          this.ApplyComplexFontChanges(sender, new EventHandler(this.CmdUnderline_Execute));
        }
      } catch (Exception ex) {
        System.Windows.Forms.MessageBox.Show(ex.Message.ToString(), "Fehler");
      }
    }

    /// <summary>
    /// Sets or clears only the given style bits; e.g. Bold|Italic with Bold cleared gives Italic.
    /// </summary>
    private static FontStyle CreateFontStyle(FontStyle old, FontStyle changes, bool ChangeToApplied) {
      if (ChangeToApplied) return old | changes; else return old & ~changes;
    }

    /// <summary>
    /// Returns -1 when the box is empty or not a number so the caller keeps the current size. Sizes
    /// below 6 are raised to 6 and written back into the box.
    /// </summary>
    private float GetFontSizeFromCmbBox() {
      string t = CmbBoxFontSize.Text;
      float f;
      // float.TryParse uses the current culture; e.g. '10,5' parses as 10.5 under a German
      // culture.
      if (t.Length == 0 || !float.TryParse(t, out f)) return -1;
      if (f < 6) {
        f = 6;
        CmbBoxFontSize.Text = f.ToString();
      }
      return f;
    }

    private void ApplyFont(object sender, EventArgs e) {
      // Setting the combo boxes from the selection would otherwise reapply that same font to the
      // text.
      if (this.InsideSelectionChanged) return;

      // && binds tighter than ||, so the block runs when either the control itself or its inner
      // combo box has focus.
      if (sender is System.Windows.Forms.Control && ((Control)sender).Focused ||
         (sender is OKCombobox && ((OKCombobox)sender).ComboBox.Focused)) {
        // While the drop-down is open focus stays in the combo box and the editor is only
        // repainted.
        if (sender is OKCombobox && ((OKCombobox)sender).ComboBox.DroppedDown) {
          this.RtfBox.RichTextBox.Invalidate(true);
        } else {
          // Otherwise focus goes back to the editor before the font is applied.
          RtfBox.Focus();
        }
      }

      // Null when nothing is selected in the font box.
      FontFamily fam = (FontFamily)CmbBoxFont.SelectedValue;
      // With no family chosen in the box, the family of the current selection is kept.
      if (fam == null && RtfBox.SelectionFont != null) fam = RtfBox.SelectionFont.FontFamily;
      try {
        Font SelectionFont;
        if (this.ApplyComplexFontChanges_RecursionLock || RtfBox.SelectionLength == 0) {
          FontStyle style = RtfBox.SelectionFont.Style;
          float f = GetFontSizeFromCmbBox();
          if (f == -1) f = RtfBox.SelectionFont.Size;
          // The style is kept from the selection, so bold or italic stay through a change of
          // family or size.
          SelectionFont = new Font(fam, f, style);
          RtfBox.SelectionFont = SelectionFont;
        } else {
          // Mixed selections are formatted one uniform run at a time, each run coming back through
          // the first branch.
          this.ApplyComplexFontChanges(sender, new EventHandler(this.ApplyFont));
        }
      } catch (Exception ex) {
        System.Windows.Forms.MessageBox.Show(ex.Message.ToString(), "Fehler");
      }
    }

    private void ApplyFont_Refresh(object sender, EventArgs e) {
      // Focus is moved back to the editor later through BeginInvoke, after the drop-down has
      // finished closing.
      if (!((OKCombobox)sender).Focused && !RtfBox.Focused) this.BeginInvoke(new FocusInvoker(this.RtfBox.Focus));
    }

    /// <summary>
    /// Matches the bool return of Control.Focus so that it can be passed to BeginInvoke.
    /// </summary>
    private delegate bool FocusInvoker();

    /// <summary>
    /// True while ApplyComplexFontChanges walks the runs; the style and font handlers then take
    /// their simple path and RtfBox_SelectionChanged leaves the toolbar alone.
    /// </summary>
    private bool ApplyComplexFontChanges_RecursionLock = false;

    /// <summary>
    /// Applies a font handler to a mixed-format selection one run at a time: it walks the selection
    /// a character at a time, and whenever font family, style, size or protection changes it calls
    /// the handler on the run collected so far. The recursion lock makes the handler take its
    /// simple path, which only works on a uniform selection.
    /// </summary>
    private void ApplyComplexFontChanges(object sender, EventHandler Handler) {
      int start = RtfBox.SelectionStart;
      // last is the inclusive index of the final selected character; a selection of 10 characters
      // at 5 gives last = 14.
      int last = RtfBox.SelectionStart + RtfBox.SelectionLength - 1;

      // A nested call returns here before any state is changed.
      if (this.ApplyComplexFontChanges_RecursionLock) return;
      this.ApplyComplexFontChanges_RecursionLock = true;

      RtfBox.SuspendLayout();
      // Saved so the finally block restores the caller's setting rather than forcing it off.
      bool IgnoreOnSelectionChanged = RtfBox.IgnoreOnSelectionChanged;
      // Selection-changed handling is suppressed while the selection is moved character by
      // character, so the toolbar does not flicker through every run.
      RtfBox.IgnoreOnSelectionChanged = true;

      try {
        // EndUpdate in the inner finally always matches this call.
        RtfBox.BeginUpdate();
        try {
          // The walk starts at the first selected character, whose font and protection are the
          // reference for the first run.
          RtfBox.SelectionLength = 1;
          Font f = RtfBox.SelectionFont;
          bool prot = RtfBox.SelectionProtected;
          // A null font on the first character ends the walk with nothing applied; the finally
          // blocks still restore state.
          if (f == null) return;

          // Start is the first index of the current run and WLength its length so far.
          int Start = start;
          int WLength = 0;
          // Moves one character at a time, so a 1000-character selection takes about 1000 Select
          // calls.
          while (RtfBox.SelectionStart <= last) {
            Font cmpr_f = RtfBox.SelectionFont;
            bool cmpr_prot = RtfBox.SelectionProtected;
            // Because | binds tighter than ||, a null cmpr_f ends the test before the other
            // comparisons read its members.
            if (cmpr_f == null ||
                !object.Equals(f.FontFamily, cmpr_f.FontFamily) |
                f.Style != cmpr_f.Style |
                f.Size != cmpr_f.Size |
                prot != cmpr_prot) {
              // An empty run at a format change ends the walk without applying the handler to the
              // remaining text.
              if (WLength < 1) { return; }
              // Selects exactly the collected run for the handler.
              this.RtfBox.Select(Start, WLength);
              bool sprot = this.RtfBox.SelectionProtected;
              // Protection is lifted only for the handler call and restored afterwards, so
              // protected runs can be reformatted without staying unprotected.
              this.RtfBox.SelectionProtected = false;
              try {
                Handler.Invoke(sender, EventArgs.Empty);
              } finally {
                this.RtfBox.SelectionProtected = sprot;
              }
              // The next run starts at the character that broke the previous one; e.g. in a
              // selection 5 to 14 where 5 to 8 are bold, run (5,4) is formatted and the walk
              // restarts at 9.
              Start += WLength;
              WLength = 0;
              RtfBox.Select(Start, 1);
              f = RtfBox.SelectionFont;
              prot = RtfBox.SelectionProtected;
            } else {
              // Grows the run by one and moves the one-character probe to the character after it.
              WLength += 1;
              RtfBox.Select(Start + WLength, 1);
            }
          }


          // Applies the handler to the trailing run that the loop left unprocessed.
          if (Start != this.RtfBox.SelectionStart & WLength != 0) {
            this.RtfBox.Select(Start, WLength);
            bool sprot = this.RtfBox.SelectionProtected;
            this.RtfBox.SelectionProtected = false;
            try {
              Handler.Invoke(sender, EventArgs.Empty);
            } finally {
              this.RtfBox.SelectionProtected = sprot;
            }
          }
        } finally {
          // Painting resumes once after all runs.
          RtfBox.EndUpdate();
        }
      } finally {
        RtfBox.IgnoreOnSelectionChanged = IgnoreOnSelectionChanged;

        RtfBox.ResumeLayout();

        // Restores the user's original selection after the run-by-run selections.
        RtfBox.DragSaveSelect(0, 0);
        // last + 1 - start is the original length; e.g. start 5 and last 14 give 10.
        RtfBox.DragSaveSelect(start, last + 1 - start);

        // Released before the text-changed call below, so its handlers see the normal state.
        this.ApplyComplexFontChanges_RecursionLock = false;
      }
      // Raised once at the end instead of for every run.
      RtfBox.CallOnTextChanged();
    }

    public OKCommand CmdAlignLeft;
    private void CmdAlignLeft_Execute(object sender, EventArgs e) {
      if (BtnAlignLeft.Focused) RtfBox.Focus();
      RtfBox.SelectionAlignment = HorizontalAlignment.Left;
      // Refreshed so that the alignment buttons show the one just set; only the matching button
      // ends up checked.
      RefreshEditorState();
    }

    public OKCommand CmdAlignCenter;
    private void CmdAlignCenter_Execute(object sender, EventArgs e) {
      if (BtnAlignCenter.Focused) RtfBox.Focus();
      RtfBox.SelectionAlignment = HorizontalAlignment.Center;
      RefreshEditorState();
    }

    public OKCommand CmdAlignRight;
    private void CmdAlignRight_Execute(object sender, EventArgs e) {
      if (BtnAlignRight.Focused) RtfBox.Focus();
      RtfBox.SelectionAlignment = HorizontalAlignment.Right;
      RefreshEditorState();
    }

    private void BtnSplitFont_SelectedColorChanged(object sender, ColorEventArgs e) {
      if (BtnSplitFont.Focused) RtfBox.Focus();
      // Applies a newly picked color to the selection.
      RtfBox.SelectionColor = this.BtnSplitFont.SelectedColor;
    }

    private void BtnSplitFont_Click(object sender, System.EventArgs e) {
      if (BtnSplitFont.Focused) RtfBox.Focus();
      // A click applies the button's current color to the selection.
      RtfBox.SelectionColor = this.BtnSplitFont.SelectedColor;
    }

    #endregion

    #region Editor State

    /// <summary>
    /// Raised by the color and text properties when their value changes; typing in the editor does
    /// not raise it.
    /// </summary>
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    public void RefreshEditorState() {
      // Passes nulls, since the handler does not read its arguments.
      RtfBox_SelectionChanged(null, null);
    }

    /// <summary>
    /// Set while the toolbar is being updated from the selection.
    /// </summary>
    bool InsideSelectionChanged = false;

    /// <summary>
    /// Mirrors the selection format into the toolbar. Skipped while ApplyComplexFontChanges moves
    /// the selection run by run; InsideSelectionChanged keeps ApplyFont from reacting to the combo
    /// box updates made here.
    /// </summary>
    private void RtfBox_SelectionChanged(object sender, System.EventArgs e) {
      if (this.ApplyComplexFontChanges_RecursionLock) return;
      bool LastState = this.InsideSelectionChanged;
      this.InsideSelectionChanged = true;
      try {
        // === bold-, italic- or underline-selection ============================================
        Font SelectionFont = RtfBox.SelectionFont;
        if (SelectionFont != null) {
          BtnBold.Checked = SelectionFont.Bold;
          BtnItalic.Checked = SelectionFont.Italic;
          BtnUnderlined.Checked = SelectionFont.Underline;
          CmbBoxFont.Text = SelectionFont.Name;
          // The size is written as the float's text, e.g. 9 or 10.5 in the current culture's
          // format.
          CmbBoxFontSize.Text = SelectionFont.Size.ToString();
        } else {
          // A null font, as for a selection that spans several fonts, clears the style buttons and
          // both boxes.
          BtnBold.Checked = false;
          BtnItalic.Checked = false;
          BtnUnderlined.Checked = false;
          CmbBoxFont.SelectedIndex = -1;
          CmbBoxFontSize.SelectedIndex = -1;
        }
        // === text-alignment ===================================================================
        BtnAlignCenter.Checked = RtfBox.SelectionAlignment == HorizontalAlignment.Center;
        BtnAlignLeft.Checked = RtfBox.SelectionAlignment == HorizontalAlignment.Left;
        BtnAlignRight.Checked = RtfBox.SelectionAlignment == HorizontalAlignment.Right;
        // === text-color =======================================================================
        BtnSplitFont.SelectedColor = RtfBox.SelectionColor;
        // ======================================================================================
      } finally {
        this.InsideSelectionChanged = LastState;
      }
    }
    #endregion

    #region variables

    private void AddVariable(object sender, EventArgs e) {
      RtfBox.Focus();
      // Post-increment numbers the names from 0, e.g. TestVariable0 then TestVariable1.
      this.RtfBox.InsertVariable("TestVariable" + this.Cnt++);
    }
    /// <summary>
    /// Counter for the test variable names of this control only.
    /// </summary>
    int Cnt = 0;
    #endregion variables

    #region SpellCheck
    /// <summary>
    /// Builds the editor's context menu from the word under the mouse, where a word is a run of
    /// letters. A correct word shows synonym groups, a wrong one spelling suggestions; with no
    /// speller, no letter under the mouse or no synonyms the menu is cancelled.
    /// </summary>
    private void RtfBox_ContextMenuShowing(object sender, CancelEventArgs e) {
      if (_Speller != null) {
        // The mouse position at the time the menu opens, converted to client coordinates of the
        // inner box.
        var posMouse = RtfBox.RichTextBox.PointToClient(Control.MousePosition);
        int char_UnderMouse_Index = RtfBox.GetCharIndexFromPosition(posMouse);
        // Only a letter under the mouse starts a word; a digit, a space or a point past the text
        // cancels the menu.
        if (char_UnderMouse_Index < RtfBox.Text.Length && Char.IsLetter(RtfBox.Text[char_UnderMouse_Index])) {
          // Scans left to the first non-letter and steps forward one; e.g. in 'ein Hauss.' with
          // the mouse on 'u' at 6, the scan stops at the space at 3 and WordStart becomes 4.
          int WordStart = char_UnderMouse_Index - 1;
          while (WordStart >= 0 && Char.IsLetter(RtfBox.Text[WordStart])) {
            WordStart--;
          }
          WordStart++;

          // The exclusive end at the first non-letter; in the same example it stops at the period
          // at 9, giving the 5-letter word 'Hauss'.
          int WordEnd = char_UnderMouse_Index + 1;
          while (WordEnd < RtfBox.Text.Length && Char.IsLetter(RtfBox.Text[WordEnd])) {
            WordEnd++;
          }

          // The word is selected so that Replacer can overwrite it with SelectedText.
          RtfBox.Select(WordStart, WordEnd - WordStart);


          var Word = RtfBox.Text.Substring(WordStart, WordEnd - WordStart);
          // A word the speller accepts gets a synonym menu instead of corrections.
          if (_Speller.SpellCheck(Word)) {
            string[][] Words = _Speller.ThesLookup(Word);
            if (Words == null || Words.Length == 0) { e.Cancel = true; return; } //in case there are no synonyms

            // The sender is the editor's own context menu, cleared and filled again each time it
            // opens.
            KryptonContextMenu cms = (KryptonContextMenu)sender;
            cms.Items.Clear();

            KryptonContextMenuItems cmicHost = new KryptonContextMenuItems();
            cms.Items.Add(cmicHost);

            // This local helper hides the CMCHelper field.
            ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();

            var cmh = CMCHelper.CreateMenuHeading("Synonyme: " + Word);
            cmicHost.Items.Add(cmh);

            // Each synonym group shows its first entry as the item, with the rest in a submenu;
            // empty groups are skipped.
            for (int i = 0; i < Words.Length; i++) {
              var s = Words[i];
              if (s.Length == 0) continue;
              var cmi = CMCHelper.CreateItem(s[0]);
              cmicHost.Items.Add(cmi);
              var cmics1 = new KryptonContextMenuItems();
              for (int j = 1; j < s.Length; j++) {
                // Submenu entries call Replacer, which writes the item text over the selected
                // word.
                cmics1.Items.Add(CMCHelper.CreateItem(s[j], (object)null, Replacer));
              }
              cmi.Items.Add(cmics1);
            }
            e.Cancel = false;

            // Styled with the control's plugin style once the items exist.
            cms.SetContextMenuPluginStyle(PluginStyle);

            return;
          } else {
            // ### spell check ###
            var Words = _Speller.SpellSuggest(Word);

            var cms = (KryptonContextMenu)sender;
            cms.Items.Clear();

            var cmicHost = new KryptonContextMenuItems();
            cms.Items.Add(cmicHost);

            var CMCHelper = new ContextMenuCreationHelper();

            var cmh = CMCHelper.CreateMenuHeading("Rechtschreibung: " + Word);
            cmicHost.Items.Add(cmh);
            // An empty suggestion array leaves only the heading in the menu.
            for (int i = 0; i < Words.Length; i++) {
              var s = Words[i];
              // A vertical separator is placed before every fifth suggestion, i.e. at indexes 4,
              // 9, 14.
              if ((((i + 1) % 5) == 0)) {
                var cms1 = new KryptonContextMenuSeparator();
                cms1.Horizontal = false;
                cmicHost.Items.Add(cms1);
              }
              // Text and tag are both the suggestion; Replacer reads the Text.
              cmicHost.Items.Add(CMCHelper.CreateItem(s, s, Replacer));
            }

            e.Cancel = false;

            cms.SetContextMenuPluginStyle(PluginStyle);

            return;
          }
        }
      }
      // Reached when there is no service or no letter under the mouse, so the menu does not open.
      e.Cancel = true;
    }

    private void Replacer(object Item, EventArgs arg2) {
      // Replaces the current selection, which RtfBox_ContextMenuShowing set to the clicked word.
      RtfBox.SelectedText = ((KryptonContextMenuItem)Item).Text;
    }

    #endregion

    #region IgnoreWords
    /// <summary>
    /// Collects each distinct word once (ignored words are pre-seeded into the lookup), checks them
    /// in one batch and publishes the failures. May run on the UI thread or on a worker, so the
    /// result is marshalled with BeginInvoke when needed.
    /// </summary>
    private void RefreshSpellingChecker(string Text) {
      if (this.Speller != null) {
        Dictionary<string, object> Tempdic;
        // IgnoreWords is copied under its lock, so the scan works on a fixed snapshot while the UI
        // thread may add ignored words.
        lock (IgnoreWords) {
          Tempdic = new Dictionary<string, object>(IgnoreWords);
        }
        var Words = new List<string>();

        int p = 0;
        while (p < Text.Length) {
          // WordSearch decides what counts as a word.
          var m = WordSearch.Match(Text, p);
          if (!m.Success) break;
          string w = m.Value;
          // Continues after the end of the match, so each word is read once; a failed match ends
          // the scan.
          p = m.Index + m.Length;
          // The default string comparer is case-sensitive, so 'Haus' and 'haus' are checked as
          // separate words.
          if (!Tempdic.ContainsKey(w)) {
            Tempdic.Add(w, null);
            Words.Add(w);
          }
        }

        Tempdic.Clear();

        // The button state is read again, since a long scan may finish after spelling was switched
        // off.
        if (Speller != null) {
          // isOK is read by index in step with Words, so the service must return one flag per word
          // in the same order.
          var isOK = Speller.SpellCheck(Words.ToArray());

          // Errors keep the order in which words first appear in the text.
          var Errors = new List<SpellingResult>();
          for (int i = 0; i < Words.Count; i++) {
            if (!isOK[i]) {
              // Suggestions start empty and are filled lazily on first selection in
              // LBPossibleErrors_Click, which keeps the background pass to a plain yes/no check.
              Errors.Add(new SpellingResult(Words[i], new List<string>()));
            }
          }

          // On a pool thread the result goes through BeginInvoke, so the worker does not wait for
          // the UI thread.
          if (this.InvokeRequired) {
            this.BeginInvoke(new SetSpellingSuggestionsInvoker(this.SetSpellingSuggestions), new object[] { Errors });
          } else {
            this.SetSpellingSuggestions(Errors);
          }
        }
      }
    }

    private void BtnAccept_Click(object sender, EventArgs e) {
      // Accepts only while the caret is still at the spot where the selected error was found and
      // that spot still holds the word, so a stale selection does not replace other text.
      if (RtfBox.SelectionStart != this.SuggestingIndex) { return; }
      if (this.LBPossibleErrors.SelectedItem != null) {
        var sr = (SpellingResult)this.LBPossibleErrors.SelectedItem;
        // The suggestion box must still show the list of this very error, compared by reference,
        // and Find must still report the word at the same index.
        if (this.LBSuggestion.DataSource == (object)sr.Suggestions && this.SuggestingIndex == RtfBox.Find(sr.Word, this.SuggestingIndex, RichTextBoxFinds.WholeWord | RichTextBoxFinds.MatchCase)) {
          this.Accept(null, EventArgs.Empty);
        }
      }
    }

    private void LBSuggestion_MouseDoubleClick(object sender, MouseEventArgs e) {
      // A double click on a suggestion accepts it with the same checks as the button.
      this.BtnAccept_Click(null, EventArgs.Empty);
    }

    /// <summary>
    /// Defaults to replacing a single occurrence when not called from a context menu item, whose
    /// Tag selects the mode.
    /// </summary>
    private void Accept(object sender, EventArgs e) {
      Local_SpellContextMenuIdentifiers IdentificationTag = Local_SpellContextMenuIdentifiers.Accept_ForSingle;
      if (sender is KryptonContextMenuItem) {
        IdentificationTag = (Local_SpellContextMenuIdentifiers)((KryptonContextMenuItem)sender).Tag;
      }

      switch (IdentificationTag) {
        case Local_SpellContextMenuIdentifiers.Accept_ForAll: {
            // With no error selected nothing happens.
            if (this.LBPossibleErrors.SelectedItem == null) break;
            Cursor.Current = Cursors.WaitCursor;
            try {
              // When focus is outside the editor, Find in LBPossibleErrors_Click selects the first
              // occurrence, and SelectedText below reads that word.
              this.LBPossibleErrors_Click(this.LBPossibleErrors, e);
              // Returning inside try still runs the finally block that resets the cursor.
              if (this.LBSuggestion.SelectedValue == null) return;
              string nWord = this.LBSuggestion.SelectedValue.ToString();
              string cWord = RtfBox.SelectedText;
              int i = this.LBPossibleErrors.SelectedIndex;
              // Searches from the start each time because every replacement shifts later
              // positions; the loop ends when no whole-word, case-exact match is left.
              int cnt = RtfBox.Find(cWord, 0, RichTextBoxFinds.WholeWord | RichTextBoxFinds.MatchCase);
              while (cnt > -1) {
                // Find leaves the match selected, so this overwrites it.
                RtfBox.SelectedText = nWord;
                // Each replacement raises TextChanged, which starts the delay timer again; it is
                // stopped because the check below runs right away.
                SpellingRefreshTimer.Enabled = false;
                cnt = RtfBox.Find(cWord, 0, RichTextBoxFinds.WholeWord | RichTextBoxFinds.MatchCase);
              }
              // Text is this control's property, the editor's plain text; the check runs on the UI
              // thread and rebinds the list at once.
              this.RefreshSpellingChecker(Text);
              // Reselects the same list position so the user moves on to the next error.
              if (this.LBPossibleErrors.Items.Count > i) {
                this.LBPossibleErrors.SelectedIndex = i;
                this.LBPossibleErrors.Focus();
                this.LBPossibleErrors_Click(null, null);
              }
            } finally {
              Cursor.Current = Cursors.Default;
            }
            break;
          }
        case Local_SpellContextMenuIdentifiers.Accept_ForSingle: {
            if (this.LBPossibleErrors.SelectedItem == null) break;
            Cursor.Current = Cursors.WaitCursor;
            try {
              this.LBPossibleErrors_Click(this.LBPossibleErrors, e);
              if (this.LBSuggestion.SelectedValue == null) return;
              string sWord = this.LBSuggestion.SelectedValue.ToString();
              int i = this.LBPossibleErrors.SelectedIndex;
              // Overwrites the current selection, which Find selected for this error.
              RtfBox.SelectedText = sWord;
              SpellingRefreshTimer.Enabled = false;
              this.RefreshSpellingChecker(Text);
              if (this.LBPossibleErrors.Items.Count > i) {
                this.LBPossibleErrors.SelectedIndex = i;
                this.LBPossibleErrors.Focus();
                this.LBPossibleErrors_Click(null, null);
              }
            } finally {
              Cursor.Current = Cursors.Default;
            }
            break;
          }
        default:
          // Only the two accept identifiers are handled; any other value throws.
          throw new Exception("falscher Aufruf der Accept Anweisung");
      }
    }

    /// <summary>
    /// Defaults to ignoring all occurrences when not called from a menu item. Ignored words live
    /// only in IgnoreWords for this control's lifetime and are fed into every later check.
    /// </summary>
    private void Ignore(object sender, EventArgs e) {
      Local_SpellContextMenuIdentifiers IdentificationTag = Local_SpellContextMenuIdentifiers.Ignore_ForAll;
      if (sender is KryptonContextMenuItem) {
        IdentificationTag = (Local_SpellContextMenuIdentifiers)((KryptonContextMenuItem)sender).Tag;
      }
      switch (IdentificationTag) {
        case Local_SpellContextMenuIdentifiers.Ignore_ForAll:
          if (this.LBPossibleErrors.SelectedItem == null) break;
          // A copy of the selected struct; the removal below finds the list entry by equal word.
          var key = (SpellingResult)this.LBPossibleErrors.SelectedItem;
          lock (this.IgnoreWords) {
            // The indexer adds or overwrites, so ignoring the same word twice leaves one entry.
            this.IgnoreWords[key.Word] = null;
          }
          var bs = (OKBindingSource)this.LBPossibleErrors.DataSource;
          // Removed from the bound list itself, and that same list is bound again.
          bs.List.Remove(key);
          // The list is rebound directly instead of checking again, as only one entry is gone.
          this.SetSpellingSuggestions((List<SpellingResult>)bs.List);
          break;
        case Local_SpellContextMenuIdentifiers.Clear_TempGlobalIgnores:
          // With nothing ignored there is nothing to check again.
          if (this.IgnoreWords.Count <= 0) break;
          lock (this.IgnoreWords) {
            this.IgnoreWords.Clear();
          }
          // Checks the current text again, so words that were ignored show up as errors again.
          this.RefreshSpellingChecker();
          break;
        default: throw new Exception("falscher Aufruf der Ignore Anweisung");
        // These three identifiers are accepted but do nothing; case order in a C# switch does not
        // affect matching, so the default above catches only other values.
        case Local_SpellContextMenuIdentifiers.Ignore_ForSingle:
        case Local_SpellContextMenuIdentifiers.Ignore_ForSingle_AddToDic:
        case Local_SpellContextMenuIdentifiers.Ignore_ForAll_AddToDic:
          break;
      }
    }

    private void BtnIgnore_Click(object sender, EventArgs e) {
      // A null sender chooses the default, ignoring all occurrences.
      this.Ignore(null, EventArgs.Empty);
    }

    /// <summary>
    /// Set of ignored words; only keys matter and values are always null. It is also its own lock
    /// for both threads and is only ever cleared, never replaced.
    /// </summary>
    private Dictionary<string, object> IgnoreWords = new Dictionary<string, object>();

    #endregion IgnoreWords

    #region Layout
    /// <summary>
    /// Loads suggestions for the selected error on first use and jumps to its first whole-word,
    /// case-exact occurrence, but only when focus is outside the editor, so clicks while typing do
    /// not move the caret.
    /// </summary>
    private void LBPossibleErrors_Click(object sender, EventArgs e) {
      if (this.SpellingSelectionLock == false && this.LBPossibleErrors.SelectedItem != null) {
        // With spelling off, no suggestions are shown.
        if (Speller == null) { LBSuggestion.DataSource = null; return; }
        var sr = (SpellingResult)LBPossibleErrors.SelectedItem;
        // Filled on first selection; an error for which the speller has no suggestions asks it
        // again on every click.
        if (sr.Suggestions.Count == 0) { sr.Suggestions.AddRange(Speller.SpellSuggest(sr.Word)); }

        LBSuggestion.DataSource = sr.Suggestions;
        if (this.RtfBox.Focused == false && RtfBox.RichTextBox.Focused == false) {
          // Find also selects the found word; it returns -1 when the word is no longer in the
          // text.
          this.SuggestingIndex = RtfBox.Find(sr.Word, 0, RichTextBoxFinds.WholeWord | RichTextBoxFinds.MatchCase);
          this.RtfBox.Focus();
        }
      } else {
        // A locked rebind or an empty selection shows an empty suggestion list.
        LBSuggestion.DataSource = new List<string>();
      }
    }
    #endregion Layout

    #region Dispose

    /// <summary>
    /// Stops the timer and releases the spelling service before the designer components, so no tick
    /// runs against a disposed control.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (this.SpellingRefreshTimer != null) {
          this.SpellingRefreshTimer.Enabled = false;
          this.SpellingRefreshTimer.Dispose();
          this.SpellingRefreshTimer = null;
        }
        if (this._Speller != null) {
          ((IDisposable)this._Speller).Dispose();
          this._Speller = null;
        }
        // Disposes the designer container when one exists.
        if (components != null) components.Dispose();
      }

      base.Dispose(disposing);
      if (disposing) {
        // The style reference is dropped only after the base class has disposed the child
        // controls.
        this._pcs = null;
      }
    }


    private System.ComponentModel.IContainer components = null;
    private TabStripButton tabStripButton1;
    private TabStripButton tabStripButton2;
    private TabStripButton tabStripButton3;
    private TabStripButton tabStripButton4;
    private TabStripButton tabStripButton5;
    private System.Windows.Forms.FlowLayoutPanel ButtonBar;
    private OKButton BtnCut;
    private OKButton BtnCopy;
    private OKButton BtnPaste;
    private OKCombobox CmbBoxFont;
    private OKColorButton BtnSplitFont;
    private OKCheckButton BtnAlignRight;
    private OKCheckButton BtnAlignCenter;
    private OKCheckButton BtnAlignLeft;
    private OKCheckButton BtnUnderlined;
    private OKCheckButton BtnItalic;
    private OKCheckButton BtnBold;
    private OKCombobox CmbBoxFontSize;
    private OKCheckButton BtnSpellCheck;
    private OKCommand CmdSpellCheck;
    private OKSplitContainer SplitContainer0;
    private System.Windows.Forms.TableLayoutPanel TLSpellCheck;
    private OKHeader HSuggestion;
    private OKHeader HPossibleErrors;
    private OKListBox LBPossibleErrors;
    private OKListBox LBSuggestion;
    private OKPanel PanelSuggestion;
    private OKBorderEdge BESpellCheck_R;
    private OKBorderEdge BESpellCheck_L;
    private OKBorderEdge BESpellCheck_T;
    private OKBorderEdge BESpellCheck_B;
    private IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny BtnSpecUebernehmen;
    private IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny BtnSpecIgnore;
    private OKSplitButton BtnAccept;
    private OKSplitButton BtnIgnore;
    private OKSplitButton BtnVariables;
    private OKCommand CmdVariables;
    private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuHeading kryptonContextMenuHeading1;
    private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem1;
    /// <summary>
    /// Public field, so hosts can reach the rich text box directly.
    /// </summary>
    public OKRichTextBox RtfBox;

    /// <summary>
    /// Designer layout: the toolbar flows its buttons and wraps them onto a second row at the
    /// design width of 530. The split container holds the editor on the left and the spelling table
    /// on the right. The table stacks a header, the error list, a header and the suggestions, with
    /// the accept and ignore buttons in a fixed 90 pixel column and the lists sharing height 60 to
    /// 40.
    /// </summary>
    private void InitializeComponent() {
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(OKRichTextEditorLight));
      this.ButtonBar = new System.Windows.Forms.FlowLayoutPanel();
      this.BtnCut = new IxvoTia.Wo5.GUITools.OKButton();
      this.CmdCut = new IxvoTia.Wo5.GUITools.OKCommand();
      this.BtnCopy = new IxvoTia.Wo5.GUITools.OKButton();
      this.CmdCopy = new IxvoTia.Wo5.GUITools.OKCommand();
      this.BtnPaste = new IxvoTia.Wo5.GUITools.OKButton();
      this.CmdPaste = new IxvoTia.Wo5.GUITools.OKCommand();
      this.CmbBoxFont = new IxvoTia.Wo5.GUITools.OKCombobox();
      this.CmbBoxFontSize = new IxvoTia.Wo5.GUITools.OKCombobox();
      this.BtnSplitFont = new IxvoTia.Wo5.GUITools.OKColorButton();
      this.BtnBold = new IxvoTia.Wo5.GUITools.OKCheckButton();
      this.CmdBold = new IxvoTia.Wo5.GUITools.OKCommand();
      this.BtnItalic = new IxvoTia.Wo5.GUITools.OKCheckButton();
      this.CmdItalic = new IxvoTia.Wo5.GUITools.OKCommand();
      this.BtnUnderlined = new IxvoTia.Wo5.GUITools.OKCheckButton();
      this.CmdUnderline = new IxvoTia.Wo5.GUITools.OKCommand();
      this.BtnAlignLeft = new IxvoTia.Wo5.GUITools.OKCheckButton();
      this.CmdAlignLeft = new IxvoTia.Wo5.GUITools.OKCommand();
      this.BtnAlignCenter = new IxvoTia.Wo5.GUITools.OKCheckButton();
      this.CmdAlignCenter = new IxvoTia.Wo5.GUITools.OKCommand();
      this.BtnAlignRight = new IxvoTia.Wo5.GUITools.OKCheckButton();
      this.CmdAlignRight = new IxvoTia.Wo5.GUITools.OKCommand();
      this.BtnSpellCheck = new IxvoTia.Wo5.GUITools.OKCheckButton();
      this.CmdSpellCheck = new IxvoTia.Wo5.GUITools.OKCommand();
      this.BtnVariables = new IxvoTia.Wo5.GUITools.OKSplitButton();
      this.kryptonContextMenuHeading1 = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuHeading();
      this.kryptonContextMenuItem1 = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem();
      this.CmdVariables = new IxvoTia.Wo5.GUITools.OKCommand();
      this.tabStripButton1 = new IxvoTia.Wo5.GUITools.TabStripButton();
      this.tabStripButton2 = new IxvoTia.Wo5.GUITools.TabStripButton();
      this.tabStripButton3 = new IxvoTia.Wo5.GUITools.TabStripButton();
      this.tabStripButton4 = new IxvoTia.Wo5.GUITools.TabStripButton();
      this.tabStripButton5 = new IxvoTia.Wo5.GUITools.TabStripButton();
      this.SplitContainer0 = new IxvoTia.Wo5.GUITools.OKSplitContainer();
      this.RtfBox = new IxvoTia.Wo5.GUITools.OKRichTextBox();
      this.BESpellCheck_R = new IxvoTia.Wo5.GUITools.OKBorderEdge();
      this.BESpellCheck_L = new IxvoTia.Wo5.GUITools.OKBorderEdge();
      this.BESpellCheck_T = new IxvoTia.Wo5.GUITools.OKBorderEdge();
      this.BESpellCheck_B = new IxvoTia.Wo5.GUITools.OKBorderEdge();
      this.TLSpellCheck = new System.Windows.Forms.TableLayoutPanel();
      this.LBSuggestion = new IxvoTia.Wo5.GUITools.OKListBox();
      this.LBPossibleErrors = new IxvoTia.Wo5.GUITools.OKListBox();
      this.HSuggestion = new IxvoTia.Wo5.GUITools.OKHeader();
      this.BtnSpecUebernehmen = new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny();
      this.BtnSpecIgnore = new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny();
      this.HPossibleErrors = new IxvoTia.Wo5.GUITools.OKHeader();
      this.PanelSuggestion = new IxvoTia.Wo5.GUITools.OKPanel();
      this.BtnIgnore = new IxvoTia.Wo5.GUITools.OKSplitButton();
      this.BtnAccept = new IxvoTia.Wo5.GUITools.OKSplitButton();
      this.CmdFont = new IxvoTia.Wo5.GUITools.OKCommand();
      this.ButtonBar.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.SplitContainer0)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.SplitContainer0.Panel1)).BeginInit();
      this.SplitContainer0.Panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.SplitContainer0.Panel2)).BeginInit();
      this.SplitContainer0.Panel2.SuspendLayout();
      this.SplitContainer0.SuspendLayout();
      this.TLSpellCheck.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.PanelSuggestion)).BeginInit();
      this.PanelSuggestion.SuspendLayout();
      this.SuspendLayout();
      // 
      // ButtonBar
      // 
      this.ButtonBar.AutoSize = true;
      this.ButtonBar.BackColor = System.Drawing.Color.LightGray;
      this.ButtonBar.Controls.Add(this.BtnCut);
      this.ButtonBar.Controls.Add(this.BtnCopy);
      this.ButtonBar.Controls.Add(this.BtnPaste);
      this.ButtonBar.Controls.Add(this.CmbBoxFont);
      this.ButtonBar.Controls.Add(this.CmbBoxFontSize);
      this.ButtonBar.Controls.Add(this.BtnSplitFont);
      this.ButtonBar.Controls.Add(this.BtnBold);
      this.ButtonBar.Controls.Add(this.BtnItalic);
      this.ButtonBar.Controls.Add(this.BtnUnderlined);
      this.ButtonBar.Controls.Add(this.BtnAlignLeft);
      this.ButtonBar.Controls.Add(this.BtnAlignCenter);
      this.ButtonBar.Controls.Add(this.BtnAlignRight);
      this.ButtonBar.Controls.Add(this.BtnSpellCheck);
      this.ButtonBar.Controls.Add(this.BtnVariables);
      this.ButtonBar.Dock = System.Windows.Forms.DockStyle.Top;
      this.ButtonBar.Location = new System.Drawing.Point(0, 0);
      this.ButtonBar.Name = "ButtonBar";
      this.ButtonBar.Size = new System.Drawing.Size(530, 72);
      this.ButtonBar.TabIndex = 0;
      // 
      // BtnCut
      // 
      this.BtnCut.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
      this.BtnCut.KryptonCommand = this.CmdCut;
      this.BtnCut.Location = new System.Drawing.Point(3, 3);
      this.BtnCut.Margin = new System.Windows.Forms.Padding(3, 3, 1, 3);
      this.BtnCut.Name = "BtnCut";
      this.BtnCut.Size = new System.Drawing.Size(30, 30);
      this.BtnCut.TabIndex = 0;
      this.BtnCut.TabStop = false;
      this.BtnCut.Values.Image = global::IxvoTia.Wo5.GUITools.Properties.Resources.Cut_16;
      this.BtnCut.Values.Text = "";
      // 
      // CmdCut
      // 
      this.CmdCut.ActiveForAutomaticMenuGeneration = true;
      this.CmdCut.ExtraText = "";
      this.CmdCut.ImageLarge = null;
      this.CmdCut.ImageSmall = global::IxvoTia.Wo5.GUITools.Properties.Resources.Cut_16;
      this.CmdCut.ShortcutKeyDisplayString = "Strg+X";
      this.CmdCut.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
      this.CmdCut.Text = "";
      this.CmdCut.TextLine1 = "";
      this.CmdCut.TextLine2 = "";
      // 
      // BtnCopy
      // 
      this.BtnCopy.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
      this.BtnCopy.KryptonCommand = this.CmdCopy;
      this.BtnCopy.Location = new System.Drawing.Point(35, 3);
      this.BtnCopy.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
      this.BtnCopy.Name = "BtnCopy";
      this.BtnCopy.Size = new System.Drawing.Size(30, 30);
      this.BtnCopy.TabIndex = 1;
      this.BtnCopy.TabStop = false;
      this.BtnCopy.Values.Image = global::IxvoTia.Wo5.GUITools.Properties.Resources.Copy_16;
      this.BtnCopy.Values.Text = "";
      // 
      // CmdCopy
      // 
      this.CmdCopy.ActiveForAutomaticMenuGeneration = true;
      this.CmdCopy.ExtraText = "";
      this.CmdCopy.ImageLarge = null;
      this.CmdCopy.ImageSmall = global::IxvoTia.Wo5.GUITools.Properties.Resources.Copy_16;
      this.CmdCopy.ShortcutKeyDisplayString = "Strg+C";
      this.CmdCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
      this.CmdCopy.Text = "";
      this.CmdCopy.TextLine1 = "";
      this.CmdCopy.TextLine2 = "";
      // 
      // BtnPaste
      // 
      this.BtnPaste.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
      this.BtnPaste.KryptonCommand = this.CmdPaste;
      this.BtnPaste.Location = new System.Drawing.Point(67, 3);
      this.BtnPaste.Margin = new System.Windows.Forms.Padding(1, 3, 3, 3);
      this.BtnPaste.Name = "BtnPaste";
      this.BtnPaste.Size = new System.Drawing.Size(30, 30);
      this.BtnPaste.TabIndex = 2;
      this.BtnPaste.TabStop = false;
      this.BtnPaste.Values.Image = global::IxvoTia.Wo5.GUITools.Properties.Resources.Paste_16;
      this.BtnPaste.Values.Text = "";
      // 
      // CmdPaste
      // 
      this.CmdPaste.ActiveForAutomaticMenuGeneration = true;
      this.CmdPaste.ExtraText = "";
      this.CmdPaste.ImageLarge = null;
      this.CmdPaste.ImageSmall = global::IxvoTia.Wo5.GUITools.Properties.Resources.Paste_16;
      this.CmdPaste.ShortcutKeyDisplayString = "Strg+V";
      this.CmdPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
      this.CmdPaste.Text = "";
      this.CmdPaste.TextLine1 = "";
      this.CmdPaste.TextLine2 = "";
      // 
      // CmbBoxFont
      // 
      this.CmbBoxFont.AlwaysActive = false;
      this.CmbBoxFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.CmbBoxFont.DropDownWidth = 121;
      this.CmbBoxFont.FormattingEnabled = false;
      this.CmbBoxFont.Location = new System.Drawing.Point(103, 9);
      this.CmbBoxFont.Margin = new System.Windows.Forms.Padding(3, 9, 1, 3);
      this.CmbBoxFont.MarkTextOnEnter = true;
      this.CmbBoxFont.Name = "CmbBoxFont";
      this.CmbBoxFont.PCS = null;
      this.CmbBoxFont.ProvidedInfo = "";
      this.CmbBoxFont.ShowEditButton = false;
      this.CmbBoxFont.Size = new System.Drawing.Size(150, 21);
      this.CmbBoxFont.TabIndex = 3;
      this.CmbBoxFont.TabOnEnterKey = true;
      this.CmbBoxFont.TabStop = false;
      // 
      // CmbBoxFontSize
      // 
      this.CmbBoxFontSize.AlwaysActive = false;
      this.CmbBoxFontSize.DropDownWidth = 45;
      this.CmbBoxFontSize.FormattingEnabled = false;
      this.CmbBoxFontSize.Items.AddRange(new object[] {
            "8",
            "9",
            "10",
            "11",
            "12",
            "14",
            "16",
            "17",
            "18",
            "20",
            "22",
            "24",
            "26",
            "28",
            "36",
            "48",
            "72"});
      this.CmbBoxFontSize.Location = new System.Drawing.Point(255, 9);
      this.CmbBoxFontSize.Margin = new System.Windows.Forms.Padding(1, 9, 1, 3);
      this.CmbBoxFontSize.MarkTextOnEnter = true;
      this.CmbBoxFontSize.Name = "CmbBoxFontSize";
      this.CmbBoxFontSize.PCS = null;
      this.CmbBoxFontSize.ProvidedInfo = "";
      this.CmbBoxFontSize.ShowEditButton = false;
      this.CmbBoxFontSize.Size = new System.Drawing.Size(45, 21);
      this.CmbBoxFontSize.TabIndex = 4;
      this.CmbBoxFontSize.TabOnEnterKey = true;
      this.CmbBoxFontSize.TabStop = false;
      // 
      // BtnSplitFont
      // 
      this.BtnSplitFont.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
      this.BtnSplitFont.Location = new System.Drawing.Point(302, 3);
      this.BtnSplitFont.Margin = new System.Windows.Forms.Padding(1, 3, 3, 3);
      this.BtnSplitFont.Name = "BtnSplitFont";
      this.BtnSplitFont.Size = new System.Drawing.Size(45, 30);
      this.BtnSplitFont.Strings.MoreColors = "Weitere Farben...";
      this.BtnSplitFont.Strings.NoColor = "Keine Farbe";
      this.BtnSplitFont.Strings.RecentColors = "zuletzt verwendete Farben";
      this.BtnSplitFont.Strings.StandardColors = "Standard Farben";
      this.BtnSplitFont.Strings.ThemeColors = "Theme Farben";
      this.BtnSplitFont.TabIndex = 5;
      this.BtnSplitFont.TabStop = false;
      this.BtnSplitFont.Values.Text = "";
      this.BtnSplitFont.VisibleMoreColors = false;
      // 
      // BtnBold
      // 
      this.BtnBold.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
      this.BtnBold.KryptonCommand = this.CmdBold;
      this.BtnBold.Location = new System.Drawing.Point(353, 3);
      this.BtnBold.Margin = new System.Windows.Forms.Padding(3, 3, 1, 3);
      this.BtnBold.Name = "BtnBold";
      this.BtnBold.Size = new System.Drawing.Size(30, 30);
      this.BtnBold.TabIndex = 6;
      this.BtnBold.TabStop = false;
      this.BtnBold.Values.Image = global::IxvoTia.Wo5.GUITools.Properties.Resources.Bold_16;
      this.BtnBold.Values.Text = "";
      // 
      // CmdBold
      // 
      this.CmdBold.ActiveForAutomaticMenuGeneration = true;
      this.CmdBold.ExtraText = "";
      this.CmdBold.ImageLarge = null;
      this.CmdBold.ImageSmall = global::IxvoTia.Wo5.GUITools.Properties.Resources.Bold_16;
      this.CmdBold.ShortcutKeyDisplayString = "";
      this.CmdBold.ShortcutKeys = System.Windows.Forms.Keys.None;
      this.CmdBold.Text = "";
      this.CmdBold.TextLine1 = "";
      this.CmdBold.TextLine2 = "";
      // 
      // BtnItalic
      // 
      this.BtnItalic.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
      this.BtnItalic.KryptonCommand = this.CmdItalic;
      this.BtnItalic.Location = new System.Drawing.Point(385, 3);
      this.BtnItalic.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
      this.BtnItalic.Name = "BtnItalic";
      this.BtnItalic.Size = new System.Drawing.Size(30, 30);
      this.BtnItalic.TabIndex = 7;
      this.BtnItalic.TabStop = false;
      this.BtnItalic.Values.Image = global::IxvoTia.Wo5.GUITools.Properties.Resources.Italic_16;
      this.BtnItalic.Values.Text = "";
      // 
      // CmdItalic
      // 
      this.CmdItalic.ActiveForAutomaticMenuGeneration = true;
      this.CmdItalic.ExtraText = "";
      this.CmdItalic.ImageLarge = null;
      this.CmdItalic.ImageSmall = global::IxvoTia.Wo5.GUITools.Properties.Resources.Italic_16;
      this.CmdItalic.ShortcutKeyDisplayString = "";
      this.CmdItalic.ShortcutKeys = System.Windows.Forms.Keys.None;
      this.CmdItalic.Text = "";
      this.CmdItalic.TextLine1 = "";
      this.CmdItalic.TextLine2 = "";
      // 
      // BtnUnderlined
      // 
      this.BtnUnderlined.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
      this.BtnUnderlined.KryptonCommand = this.CmdUnderline;
      this.BtnUnderlined.Location = new System.Drawing.Point(417, 3);
      this.BtnUnderlined.Margin = new System.Windows.Forms.Padding(1, 3, 3, 3);
      this.BtnUnderlined.Name = "BtnUnderlined";
      this.BtnUnderlined.Size = new System.Drawing.Size(30, 30);
      this.BtnUnderlined.TabIndex = 8;
      this.BtnUnderlined.TabStop = false;
      this.BtnUnderlined.Values.Image = global::IxvoTia.Wo5.GUITools.Properties.Resources.Underline_16;
      this.BtnUnderlined.Values.Text = "";
      // 
      // CmdUnderline
      // 
      this.CmdUnderline.ActiveForAutomaticMenuGeneration = true;
      this.CmdUnderline.ExtraText = "";
      this.CmdUnderline.ImageLarge = null;
      this.CmdUnderline.ImageSmall = global::IxvoTia.Wo5.GUITools.Properties.Resources.Underline_16;
      this.CmdUnderline.ShortcutKeyDisplayString = "";
      this.CmdUnderline.ShortcutKeys = System.Windows.Forms.Keys.None;
      this.CmdUnderline.Text = "";
      this.CmdUnderline.TextLine1 = "";
      this.CmdUnderline.TextLine2 = "";
      // 
      // BtnAlignLeft
      // 
      this.BtnAlignLeft.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
      this.BtnAlignLeft.KryptonCommand = this.CmdAlignLeft;
      this.BtnAlignLeft.Location = new System.Drawing.Point(453, 3);
      this.BtnAlignLeft.Margin = new System.Windows.Forms.Padding(3, 3, 1, 3);
      this.BtnAlignLeft.Name = "BtnAlignLeft";
      this.BtnAlignLeft.Size = new System.Drawing.Size(30, 30);
      this.BtnAlignLeft.TabIndex = 9;
      this.BtnAlignLeft.TabStop = false;
      this.BtnAlignLeft.Values.Image = global::IxvoTia.Wo5.GUITools.Properties.Resources.Bold_16;
      this.BtnAlignLeft.Values.Text = "";
      // 
      // CmdAlignLeft
      // 
      this.CmdAlignLeft.ActiveForAutomaticMenuGeneration = true;
      this.CmdAlignLeft.ExtraText = "";
      this.CmdAlignLeft.ImageLarge = null;
      this.CmdAlignLeft.ImageSmall = global::IxvoTia.Wo5.GUITools.Properties.Resources.AlignLeft_16;
      this.CmdAlignLeft.ShortcutKeyDisplayString = "";
      this.CmdAlignLeft.ShortcutKeys = System.Windows.Forms.Keys.None;
      this.CmdAlignLeft.Text = "";
      this.CmdAlignLeft.TextLine1 = "";
      this.CmdAlignLeft.TextLine2 = "";
      // 
      // BtnAlignCenter
      // 
      this.BtnAlignCenter.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
      this.BtnAlignCenter.KryptonCommand = this.CmdAlignCenter;
      this.BtnAlignCenter.Location = new System.Drawing.Point(485, 3);
      this.BtnAlignCenter.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
      this.BtnAlignCenter.Name = "BtnAlignCenter";
      this.BtnAlignCenter.Size = new System.Drawing.Size(30, 30);
      this.BtnAlignCenter.TabIndex = 10;
      this.BtnAlignCenter.TabStop = false;
      this.BtnAlignCenter.Values.Image = global::IxvoTia.Wo5.GUITools.Properties.Resources.Italic_16;
      this.BtnAlignCenter.Values.Text = "";
      // 
      // CmdAlignCenter
      // 
      this.CmdAlignCenter.ActiveForAutomaticMenuGeneration = true;
      this.CmdAlignCenter.ExtraText = "";
      this.CmdAlignCenter.ImageLarge = null;
      this.CmdAlignCenter.ImageSmall = global::IxvoTia.Wo5.GUITools.Properties.Resources.AlignCenter_16;
      this.CmdAlignCenter.ShortcutKeyDisplayString = "";
      this.CmdAlignCenter.ShortcutKeys = System.Windows.Forms.Keys.None;
      this.CmdAlignCenter.Text = "";
      this.CmdAlignCenter.TextLine1 = "";
      this.CmdAlignCenter.TextLine2 = "";
      // 
      // BtnAlignRight
      // 
      this.BtnAlignRight.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
      this.BtnAlignRight.KryptonCommand = this.CmdAlignRight;
      this.BtnAlignRight.Location = new System.Drawing.Point(1, 39);
      this.BtnAlignRight.Margin = new System.Windows.Forms.Padding(1, 3, 7, 3);
      this.BtnAlignRight.Name = "BtnAlignRight";
      this.BtnAlignRight.Size = new System.Drawing.Size(30, 30);
      this.BtnAlignRight.TabIndex = 11;
      this.BtnAlignRight.TabStop = false;
      this.BtnAlignRight.Values.Image = global::IxvoTia.Wo5.GUITools.Properties.Resources.Underline_16;
      this.BtnAlignRight.Values.Text = "";
      // 
      // CmdAlignRight
      // 
      this.CmdAlignRight.ActiveForAutomaticMenuGeneration = true;
      this.CmdAlignRight.ExtraText = "";
      this.CmdAlignRight.ImageLarge = null;
      this.CmdAlignRight.ImageSmall = global::IxvoTia.Wo5.GUITools.Properties.Resources.AlignRight_16;
      this.CmdAlignRight.ShortcutKeyDisplayString = "";
      this.CmdAlignRight.ShortcutKeys = System.Windows.Forms.Keys.None;
      this.CmdAlignRight.Text = "";
      this.CmdAlignRight.TextLine1 = "";
      this.CmdAlignRight.TextLine2 = "";
      // 
      // BtnSpellCheck
      // 
      this.BtnSpellCheck.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
      this.BtnSpellCheck.KryptonCommand = this.CmdSpellCheck;
      this.BtnSpellCheck.Location = new System.Drawing.Point(39, 39);
      this.BtnSpellCheck.Margin = new System.Windows.Forms.Padding(1, 3, 3, 3);
      this.BtnSpellCheck.Name = "BtnSpellCheck";
      this.BtnSpellCheck.Size = new System.Drawing.Size(30, 30);
      this.BtnSpellCheck.TabIndex = 12;
      this.BtnSpellCheck.TabStop = false;
      this.BtnSpellCheck.Values.Image = global::IxvoTia.Wo5.GUITools.Properties.Resources.Underline_16;
      this.BtnSpellCheck.Values.Text = "";
      // 
      // CmdSpellCheck
      // 
      this.CmdSpellCheck.ActiveForAutomaticMenuGeneration = true;
      this.CmdSpellCheck.ExtraText = "";
      this.CmdSpellCheck.ImageLarge = null;
      this.CmdSpellCheck.ImageSmall = global::IxvoTia.Wo5.GUITools.Properties.Resources.Spell_Check_16;
      this.CmdSpellCheck.ShortcutKeyDisplayString = "";
      this.CmdSpellCheck.ShortcutKeys = System.Windows.Forms.Keys.None;
      this.CmdSpellCheck.Text = "";
      this.CmdSpellCheck.TextLine1 = "";
      this.CmdSpellCheck.TextLine2 = "";
      // 
      // BtnVariables
      // 
      this.BtnVariables.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
      this.BtnVariables.KitContextMenuItems.Items.AddRange(new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuHeading1,
            this.kryptonContextMenuItem1});
      this.BtnVariables.Location = new System.Drawing.Point(75, 39);
      this.BtnVariables.Name = "BtnVariables";
      this.BtnVariables.PluginStyle = null;
      this.BtnVariables.Size = new System.Drawing.Size(59, 30);
      this.BtnVariables.Splitter = false;
      this.BtnVariables.TabIndex = 13;
      this.BtnVariables.TabStop = false;
      this.BtnVariables.Values.Text = "okSplitButton1";
      this.BtnVariables.Visible = false;
      // 
      // kryptonContextMenuHeading1
      // 
      this.kryptonContextMenuHeading1.ExtraText = "";
      this.kryptonContextMenuHeading1.Text = "Variablen";
      // 
      // kryptonContextMenuItem1
      // 
      this.kryptonContextMenuItem1.KryptonCommand = this.CmdVariables;
      this.kryptonContextMenuItem1.Text = "TestVariable";
      // 
      // CmdVariables
      // 
      this.CmdVariables.ActiveForAutomaticMenuGeneration = true;
      this.CmdVariables.ExtraText = "";
      this.CmdVariables.ImageLarge = null;
      this.CmdVariables.ImageSmall = null;
      this.CmdVariables.ShortcutKeyDisplayString = "";
      this.CmdVariables.ShortcutKeys = System.Windows.Forms.Keys.None;
      this.CmdVariables.Text = "Felder";
      this.CmdVariables.TextLine1 = "";
      this.CmdVariables.TextLine2 = "";
      this.CmdVariables.Execute += new System.EventHandler(this.AddVariable);
      // 
      // tabStripButton1
      // 
      this.tabStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tabStripButton1.HotTextColor = System.Drawing.SystemColors.ControlText;
      this.tabStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("tabStripButton1.Image")));
      this.tabStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tabStripButton1.IsSelected = false;
      this.tabStripButton1.Margin = new System.Windows.Forms.Padding(0);
      this.tabStripButton1.Name = "tabStripButton1";
      this.tabStripButton1.Padding = new System.Windows.Forms.Padding(0);
      this.tabStripButton1.SelectedFont = new System.Drawing.Font("Tahoma", 8.25F);
      this.tabStripButton1.SelectedTextColor = System.Drawing.SystemColors.ControlText;
      this.tabStripButton1.Size = new System.Drawing.Size(23, 23);
      this.tabStripButton1.Text = "tabStripButton1";
      // 
      // tabStripButton2
      // 
      this.tabStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tabStripButton2.HotTextColor = System.Drawing.SystemColors.ControlText;
      this.tabStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("tabStripButton2.Image")));
      this.tabStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tabStripButton2.IsSelected = false;
      this.tabStripButton2.Margin = new System.Windows.Forms.Padding(0);
      this.tabStripButton2.Name = "tabStripButton2";
      this.tabStripButton2.Padding = new System.Windows.Forms.Padding(0);
      this.tabStripButton2.SelectedFont = new System.Drawing.Font("Tahoma", 8.25F);
      this.tabStripButton2.SelectedTextColor = System.Drawing.SystemColors.ControlText;
      this.tabStripButton2.Size = new System.Drawing.Size(23, 23);
      this.tabStripButton2.Text = "tabStripButton2";
      // 
      // tabStripButton3
      // 
      this.tabStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tabStripButton3.HotTextColor = System.Drawing.SystemColors.ControlText;
      this.tabStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("tabStripButton3.Image")));
      this.tabStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tabStripButton3.IsSelected = false;
      this.tabStripButton3.Margin = new System.Windows.Forms.Padding(0);
      this.tabStripButton3.Name = "tabStripButton3";
      this.tabStripButton3.Padding = new System.Windows.Forms.Padding(0);
      this.tabStripButton3.SelectedFont = new System.Drawing.Font("Tahoma", 8.25F);
      this.tabStripButton3.SelectedTextColor = System.Drawing.SystemColors.ControlText;
      this.tabStripButton3.Size = new System.Drawing.Size(23, 23);
      this.tabStripButton3.Text = "tabStripButton3";
      // 
      // tabStripButton4
      // 
      this.tabStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tabStripButton4.HotTextColor = System.Drawing.SystemColors.ControlText;
      this.tabStripButton4.Image = ((System.Drawing.Image)(resources.GetObject("tabStripButton4.Image")));
      this.tabStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tabStripButton4.IsSelected = false;
      this.tabStripButton4.Margin = new System.Windows.Forms.Padding(0);
      this.tabStripButton4.Name = "tabStripButton4";
      this.tabStripButton4.Padding = new System.Windows.Forms.Padding(0);
      this.tabStripButton4.SelectedFont = new System.Drawing.Font("Tahoma", 8.25F);
      this.tabStripButton4.SelectedTextColor = System.Drawing.SystemColors.ControlText;
      this.tabStripButton4.Size = new System.Drawing.Size(23, 23);
      this.tabStripButton4.Text = "tabStripButton4";
      // 
      // tabStripButton5
      // 
      this.tabStripButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tabStripButton5.HotTextColor = System.Drawing.SystemColors.ControlText;
      this.tabStripButton5.Image = ((System.Drawing.Image)(resources.GetObject("tabStripButton5.Image")));
      this.tabStripButton5.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tabStripButton5.IsSelected = false;
      this.tabStripButton5.Margin = new System.Windows.Forms.Padding(0);
      this.tabStripButton5.Name = "tabStripButton5";
      this.tabStripButton5.Padding = new System.Windows.Forms.Padding(0);
      this.tabStripButton5.SelectedFont = new System.Drawing.Font("Tahoma", 8.25F);
      this.tabStripButton5.SelectedTextColor = System.Drawing.SystemColors.ControlText;
      this.tabStripButton5.Size = new System.Drawing.Size(23, 23);
      this.tabStripButton5.Text = "tabStripButton5";
      // 
      // SplitContainer0
      // 
      this.SplitContainer0.Cursor = System.Windows.Forms.Cursors.Default;
      this.SplitContainer0.Location = new System.Drawing.Point(4, 97);
      this.SplitContainer0.Name = "SplitContainer0";
      // 
      // SplitContainer0.Panel1
      // 
      this.SplitContainer0.Panel1.Controls.Add(this.RtfBox);
      // 
      // SplitContainer0.Panel2
      // 
      this.SplitContainer0.Panel2.AutoScroll = true;
      this.SplitContainer0.Panel2.Controls.Add(this.BESpellCheck_R);
      this.SplitContainer0.Panel2.Controls.Add(this.BESpellCheck_L);
      this.SplitContainer0.Panel2.Controls.Add(this.BESpellCheck_T);
      this.SplitContainer0.Panel2.Controls.Add(this.BESpellCheck_B);
      this.SplitContainer0.Panel2.Controls.Add(this.TLSpellCheck);
      this.SplitContainer0.Panel2.StateNormal.Color1 = System.Drawing.Color.Transparent;
      this.SplitContainer0.Panel2.StateNormal.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
      this.SplitContainer0.Size = new System.Drawing.Size(519, 370);
      this.SplitContainer0.SplitterDistance = 314;
      this.SplitContainer0.TabIndex = 0;
      // 
      // RtfBox
      // 
      this.RtfBox.AcceptsTab = true;
      this.RtfBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.RtfBox.Font = new System.Drawing.Font("Segoe UI", 9F);
      this.RtfBox.ForeColor = System.Drawing.Color.Black;
      this.RtfBox.HideSelection = false;
      this.RtfBox.Location = new System.Drawing.Point(0, 0);
      this.RtfBox.Name = "RtfBox";
      this.RtfBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
      this.RtfBox.Size = new System.Drawing.Size(314, 370);
      this.RtfBox.StateCommon.Content.Color1 = System.Drawing.Color.Black;
      this.RtfBox.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
      this.RtfBox.TabIndex = 0;
      this.RtfBox.Text = "";
      this.RtfBox.SelectionChanged += new System.EventHandler(this.RtfBox_SelectionChanged);
      // 
      // BESpellCheck_R
      // 
      this.BESpellCheck_R.BorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.FormDocked;
      this.BESpellCheck_R.Dock = System.Windows.Forms.DockStyle.Right;
      this.BESpellCheck_R.Location = new System.Drawing.Point(200, 1);
      this.BESpellCheck_R.Name = "BESpellCheck_R";
      this.BESpellCheck_R.Orientation = System.Windows.Forms.Orientation.Vertical;
      this.BESpellCheck_R.Size = new System.Drawing.Size(1, 351);
      this.BESpellCheck_R.TabIndex = 0;
      this.BESpellCheck_R.TabStop = false;
      this.BESpellCheck_R.Text = "okBorderEdge1";
      // 
      // BESpellCheck_L
      // 
      this.BESpellCheck_L.BorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.FormDocked;
      this.BESpellCheck_L.Dock = System.Windows.Forms.DockStyle.Left;
      this.BESpellCheck_L.Location = new System.Drawing.Point(0, 1);
      this.BESpellCheck_L.Name = "BESpellCheck_L";
      this.BESpellCheck_L.Orientation = System.Windows.Forms.Orientation.Vertical;
      this.BESpellCheck_L.Size = new System.Drawing.Size(1, 351);
      this.BESpellCheck_L.TabIndex = 0;
      this.BESpellCheck_L.TabStop = false;
      this.BESpellCheck_L.Text = "okBorderEdge1";
      // 
      // BESpellCheck_T
      // 
      this.BESpellCheck_T.BorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.FormDocked;
      this.BESpellCheck_T.Dock = System.Windows.Forms.DockStyle.Top;
      this.BESpellCheck_T.Location = new System.Drawing.Point(0, 0);
      this.BESpellCheck_T.Name = "BESpellCheck_T";
      this.BESpellCheck_T.Size = new System.Drawing.Size(201, 1);
      this.BESpellCheck_T.TabIndex = 0;
      this.BESpellCheck_T.TabStop = false;
      this.BESpellCheck_T.Text = "okBorderEdge1";
      // 
      // BESpellCheck_B
      // 
      this.BESpellCheck_B.BorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.FormDocked;
      this.BESpellCheck_B.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.BESpellCheck_B.Location = new System.Drawing.Point(0, 352);
      this.BESpellCheck_B.Name = "BESpellCheck_B";
      this.BESpellCheck_B.Size = new System.Drawing.Size(201, 1);
      this.BESpellCheck_B.TabIndex = 0;
      this.BESpellCheck_B.TabStop = false;
      this.BESpellCheck_B.Text = "okBorderEdge1";
      // 
      // TLSpellCheck
      // 
      this.TLSpellCheck.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
      this.TLSpellCheck.ColumnCount = 2;
      this.TLSpellCheck.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.TLSpellCheck.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
      this.TLSpellCheck.Controls.Add(this.LBSuggestion, 0, 3);
      this.TLSpellCheck.Controls.Add(this.LBPossibleErrors, 0, 1);
      this.TLSpellCheck.Controls.Add(this.HSuggestion, 0, 2);
      this.TLSpellCheck.Controls.Add(this.HPossibleErrors, 0, 0);
      this.TLSpellCheck.Controls.Add(this.PanelSuggestion, 1, 3);
      this.TLSpellCheck.Location = new System.Drawing.Point(0, 0);
      this.TLSpellCheck.Name = "TLSpellCheck";
      this.TLSpellCheck.RowCount = 4;
      this.TLSpellCheck.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.TLSpellCheck.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
      this.TLSpellCheck.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.TLSpellCheck.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
      this.TLSpellCheck.Size = new System.Drawing.Size(200, 300);
      this.TLSpellCheck.TabIndex = 0;
      // 
      // LBSuggestion
      // 
      this.LBSuggestion.Dock = System.Windows.Forms.DockStyle.Fill;
      this.LBSuggestion.Location = new System.Drawing.Point(10, 208);
      this.LBSuggestion.Margin = new System.Windows.Forms.Padding(10, 0, 10, 10);
      this.LBSuggestion.Name = "LBSuggestion";
      this.LBSuggestion.PCS = null;
      this.LBSuggestion.Size = new System.Drawing.Size(90, 82);
      this.LBSuggestion.TabIndex = 3;
      // 
      // LBPossibleErrors
      // 
      this.TLSpellCheck.SetColumnSpan(this.LBPossibleErrors, 2);
      this.LBPossibleErrors.Dock = System.Windows.Forms.DockStyle.Fill;
      this.LBPossibleErrors.Location = new System.Drawing.Point(10, 41);
      this.LBPossibleErrors.Margin = new System.Windows.Forms.Padding(10, 0, 10, 10);
      this.LBPossibleErrors.Name = "LBPossibleErrors";
      this.LBPossibleErrors.PCS = null;
      this.LBPossibleErrors.Size = new System.Drawing.Size(180, 126);
      this.LBPossibleErrors.TabIndex = 1;
      this.LBPossibleErrors.SelectedIndexChanged += new System.EventHandler(this.LBPossibleErrors_Click);
      // 
      // HSuggestion
      // 
      this.HSuggestion.ButtonSpecs.AddRange(new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny[] {
            this.BtnSpecUebernehmen,
            this.BtnSpecIgnore});
      this.TLSpellCheck.SetColumnSpan(this.HSuggestion, 2);
      this.HSuggestion.Dock = System.Windows.Forms.DockStyle.Fill;
      this.HSuggestion.HeaderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Form;
      this.HSuggestion.Location = new System.Drawing.Point(10, 177);
      this.HSuggestion.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
      this.HSuggestion.Name = "HSuggestion";
      this.HSuggestion.Size = new System.Drawing.Size(180, 31);
      this.HSuggestion.TabIndex = 2;
      this.HSuggestion.Values.Description = "";
      this.HSuggestion.Values.Heading = "Korrekturvorschläge";
      this.HSuggestion.Values.Image = null;
      // 
      // BtnSpecUebernehmen
      // 
      this.BtnSpecUebernehmen.Style = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteButtonStyle.InputControl;
      this.BtnSpecUebernehmen.Text = "Übernehmen";
      this.BtnSpecUebernehmen.UniqueName = "8BB12C54593D4F2B8BB12C54593D4F2B";
      // 
      // BtnSpecIgnore
      // 
      this.BtnSpecIgnore.Style = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteButtonStyle.InputControl;
      this.BtnSpecIgnore.Text = "Nein";
      this.BtnSpecIgnore.UniqueName = "4A96625420A449C34A96625420A449C3";
      this.BtnSpecIgnore.Visible = false;
      // 
      // HPossibleErrors
      // 
      this.TLSpellCheck.SetColumnSpan(this.HPossibleErrors, 2);
      this.HPossibleErrors.Dock = System.Windows.Forms.DockStyle.Fill;
      this.HPossibleErrors.HeaderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Form;
      this.HPossibleErrors.Location = new System.Drawing.Point(10, 10);
      this.HPossibleErrors.Margin = new System.Windows.Forms.Padding(10, 10, 10, 0);
      this.HPossibleErrors.Name = "HPossibleErrors";
      this.HPossibleErrors.Size = new System.Drawing.Size(180, 31);
      this.HPossibleErrors.TabIndex = 0;
      this.HPossibleErrors.Values.Description = "";
      this.HPossibleErrors.Values.Heading = "Mögliche Fehler";
      this.HPossibleErrors.Values.Image = null;
      // 
      // PanelSuggestion
      // 
      this.PanelSuggestion.Controls.Add(this.BtnIgnore);
      this.PanelSuggestion.Controls.Add(this.BtnAccept);
      this.PanelSuggestion.Dock = System.Windows.Forms.DockStyle.Fill;
      this.PanelSuggestion.Location = new System.Drawing.Point(110, 208);
      this.PanelSuggestion.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
      this.PanelSuggestion.Name = "PanelSuggestion";
      this.PanelSuggestion.Size = new System.Drawing.Size(80, 92);
      this.PanelSuggestion.StateCommon.Color1 = System.Drawing.Color.Transparent;
      this.PanelSuggestion.StateCommon.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
      this.PanelSuggestion.TabIndex = 0;
      // 
      // BtnIgnore
      // 
      this.BtnIgnore.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.BtnIgnore.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Form;
      this.BtnIgnore.Location = new System.Drawing.Point(0, 35);
      this.BtnIgnore.Name = "BtnIgnore";
      this.BtnIgnore.PluginStyle = null;
      this.BtnIgnore.Size = new System.Drawing.Size(80, 25);
      this.BtnIgnore.TabIndex = 1;
      this.BtnIgnore.Values.Text = "Ignorieren";
      // 
      // BtnAccept
      // 
      this.BtnAccept.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.BtnAccept.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Form;
      this.BtnAccept.Location = new System.Drawing.Point(0, 5);
      this.BtnAccept.Name = "BtnAccept";
      this.BtnAccept.PluginStyle = null;
      this.BtnAccept.Size = new System.Drawing.Size(80, 25);
      this.BtnAccept.TabIndex = 0;
      this.BtnAccept.Values.Text = "Übernehmen";
      // 
      // CmdFont
      // 
      this.CmdFont.ActiveForAutomaticMenuGeneration = true;
      this.CmdFont.ExtraText = "";
      this.CmdFont.ImageLarge = null;
      this.CmdFont.ImageSmall = global::IxvoTia.Wo5.GUITools.Properties.Resources.Font_16;
      this.CmdFont.ShortcutKeyDisplayString = "";
      this.CmdFont.ShortcutKeys = System.Windows.Forms.Keys.None;
      this.CmdFont.Text = "";
      this.CmdFont.TextLine1 = "";
      this.CmdFont.TextLine2 = "";
      // 
      // OKRichTextEditorLight
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.SplitContainer0);
      this.Controls.Add(this.ButtonBar);
      this.Name = "OKRichTextEditorLight";
      this.Size = new System.Drawing.Size(530, 495);
      this.ButtonBar.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.SplitContainer0.Panel1)).EndInit();
      this.SplitContainer0.Panel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.SplitContainer0.Panel2)).EndInit();
      this.SplitContainer0.Panel2.ResumeLayout(false);
      this.SplitContainer0.Panel2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.SplitContainer0)).EndInit();
      this.SplitContainer0.ResumeLayout(false);
      this.TLSpellCheck.ResumeLayout(false);
      this.TLSpellCheck.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.PanelSuggestion)).EndInit();
      this.PanelSuggestion.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
