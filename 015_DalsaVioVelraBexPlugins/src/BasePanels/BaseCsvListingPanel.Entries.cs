using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Utils.Csv;
using DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.Plugins.BasePanels
{
   /// <summary>
   /// The entry operations of the listing panel: a derived panel supplies the importer, the line
   /// of one entry and the editor of one entry.
   /// </summary>
   public abstract partial class BaseCsvListingPanel<T>
   {
       protected abstract CsvImporter<T> CreateCsvImporter(int errorLimit);

       protected abstract ListViewLineEx CreateLine(T entry, bool refresh, bool selectNew);

       /// <summary>
       /// By default the editor reports no change, so adding and editing do nothing until a derived
       /// panel overrides it. checkUnique is true for a new entry and false for an edit.
       /// </summary>
       protected virtual bool ShowEntryEditor(T entry, bool checkUnique)
       {
            return false;
       }

       protected virtual void UpdateButtonState()
       {
            bool editable = !Locked && _EntriesCollection != null;
            int selected = entriesListView.SelectedLines.Count;

            addPropertyButton.Enabled    = editable;
            importPropertyButton.Enabled = editable;
            removePropertyButton.Enabled = editable && selected > 0;
            // Edit needs exactly one selected line, the same rule EditEntry checks.
            editPropertyButton.Enabled   = editable && selected == 1;
       }

       protected virtual void DisplayEntries(IEnumerable<T> entries)
       {
            entriesListView.BeginRefresh();
            // The selection is cleared before the lines so no selected line outlives its removal.
            entriesListView.SelectedLines.Clear();
            entriesListView.Lines.Clear();

            int count = 0;
            foreach (T entry in entries)
            {
                  if (IsEntryDisplayed(entry))
                  {
                      CreateLine(entry, false, false);
                      count++;
                  }
            }
            // DisplayedCount counts the shown entries only, not the whole collection.
            DisplayedCount = count;

            entriesListView.RefreshList();
            entriesListView.EndRefresh();
            OnPropertiesCountChanged();
            // Runs after the rebuild, because the selection was cleared.
            UpdateButtonState();
       }

       protected virtual void AddEntry()
       {
            if (Locked || _EntriesCollection == null)
            {
                  return;
            }

            // A new entry of the collection's own type, unique among the entries already there.
            T entry = (T)Activator.CreateInstance(_EntriesCollection.Type);
            // The entry joins the collection only if the editor is confirmed; on cancel it is
            // dropped.
            if (ShowEntryEditor(entry, true))
            {
                  _EntriesCollection.Add(entry);
                  OnEntryAdded(entry);
                  DisplayedCount++;
                  CreateLine(entry, true, true);
            }
       }

       protected virtual void EditEntry()
       {
            if (Locked || _EntriesCollection == null || entriesListView.SelectedLines.Count != 1)
            {
                  return;
            }

            T entry = entriesListView.SelectedLines[0].Tag as T;
            if (entry != null && ShowEntryEditor(entry, false))
            {
                  OnEntryEdited(entry);
                  DisplayEntries();
            }
       }

       protected virtual void DeleteEntries()
       {
            if (Locked || _EntriesCollection == null || entriesListView.SelectedLines.Count == 0
                  || !ShowDeleteConfirmation(entriesListView.SelectedLines))
            {
                  return;
            }

            // The entries are copied out of the selection first, so the loop does not enumerate
            // the selected lines while entries are removed.
            foreach (T entry in entriesListView.SelectedLines.Select(line => line.Tag as T).ToList())
            {
                  _EntriesCollection.Remove(entry);
                  OnEntryRemoved(entry);
            }
            DisplayEntries();
       }

       protected void EntriesListView_KeyDown(object sender, KeyEventArgs e)
       {
            // The Delete key goes through the same guards and confirmation as the remove button.
            if (e.KeyCode == Keys.Delete)
            {
                  DeleteEntries();
            }
       }
   }
}
