/*
 * Keeps a theme's visualizations as an observable list and merges every member's DataModified into
 * one DataModified event. Loading builds a Visualization for each theme row in VisualizationTypeID
 * order. Saving asks each member to write its rows and stops at the first failure. Only
 * AddVisualization and the int indexer setter wire a member's events; the inherited Add does not.
 */
using System;
using System.Collections.ObjectModel;
using GarriVel.AlienFX.Tools.Classes;
using GarriVel.Tools;
using GarriVel.AlienFX.Tools.Properties;

namespace GarriVel.AlienFX.Tools
{
  public class Visualizations : ObservableCollection<Visualization>
	{
    private Visualization _currentVisualization;

    public Visualization CurrentVisualization
    {
      get
      {
        return _currentVisualization;
      }

      // Stores the matching element, or null when value is null or not contained, because IndexOf
      // gives -1 and the indexer maps -1 to null.
      set
      {
        _currentVisualization = null;

        if (value != null)
        {
          Visualization visualization = this[IndexOf(value)];
          if (visualization != null)
            _currentVisualization = visualization;
        }
      }
    }

    /// <summary>
    /// Reading -1 or an index at or past Count gives null instead of throwing; other negative
    /// indexes still reach the base indexer.
    /// </summary>
    public Visualization this[int index]
    {
      get
      {
        if ((Items == null) || (index == -1) || (Items.Count <= index))
          return null;
        else
          return base[index];
      }
      set
      {
        // Removing the handler first keeps a single subscription when the same object is stored
        // again.
        value.DataModified -= visualization_DataModified;
        value.DataModified += visualization_DataModified;
        base[index] = value;
      }
    }

    public Visualization this[string model, string name]
    {
      get
      {
        // Model must match exactly, while names are compared lowercased; a null name argument
        // throws.
        foreach (var o in this)
          if (o.Model == model && o.Name.ToLower() == name.ToLower())
            return o;

        return null;
      }
    }

    public Visualization this[string model, VisualizationType type]
    {
      get
      {
        foreach (var o in this)
          if (o.Model == model && o.Type == type)
            return o;

        return null;
      }
    }

    public event DataModifiedHandler DataModified;

    /// <summary>
    /// Rows for iexplore.exe are deleted from the dataset and reported as a forced change instead
    /// of being loaded. The notice is shown at most once per call and only in full mode. A row that
    /// fails to load is skipped, and the call still returns true.
    /// </summary>
    public bool LoadFromDataset(ThemeDataset themeDataset, int themeId)
    {
      var result = false;

      try
      {
        bool isIEWarningDisplayed = false;

        string filter = "ThemeId = " + themeId;
        var visualizations = (ThemeDataset.VisualizationsRow[])themeDataset.Visualizations.Select(filter, "VisualizationTypeID ASC");

        foreach (ThemeDataset.VisualizationsRow visualizationsRow in visualizations)
        {
          if (visualizationsRow.ApplicationName == "iexplore.exe")
          {
            if (UIModeServiceProvider.IsFullMode && !isIEWarningDisplayed)
            {
              isIEWarningDisplayed = true;
              string ieInfoText = Resources.IEVistaInfo;
              MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ieInfoText, MsgBoxIcon.Information);              
            }
            themeDataset.Visualizations.RemoveVisualizationsRow(visualizationsRow);
            onDataModified(true);
          }
          else
          {
            var visualization = new Visualization();
            bool loaded = visualization.LoadFromDataset(themeDataset, visualizationsRow.VisualizationID);
            if (loaded)
              AddVisualization(visualization);
          }
        }
        result = true;
      }
      catch (Exception exc)
      {
        MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), exc.Message);
      }

      return result;
    }

    public void AddVisualization(Visualization visualization)
    {
      // Unhooking first means repeated adds of one object subscribe only once.
      visualization.DataModified -= visualization_DataModified;
      visualization.DataModified += visualization_DataModified;
      Add(visualization);
    }

    /// <summary>
    /// The result is the last member's outcome, so an empty list gives true; an exception shows a
    /// message and returns false.
    /// </summary>
    public bool CopyToDataset(ThemeDataset themeDataset, int themeId)
    {
      var result = true;

      try
      {
        foreach (var visualization in this)
        {
          result = visualization.CopyToDataset(themeDataset, themeId);
          if (!result)
            break;
        }
      }
      catch (Exception exc)
      {
        MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), exc.Message);
        result = false;
      }
      return result;
    }
    /// <summary>
    /// Returns one above the largest Id, or 1 when the list is empty: ids 3, 7 and 5 give 8, and
    /// gaps are not reused.
    /// </summary>
    public int GetNextVisualizationID()
    {
      int id = 0;

      foreach (Visualization visualization in this)
        if (visualization.Id > id)
          id = visualization.Id;

      return (id = id + 1);
    }

    public ObservableCollection<Visualization> SelectVisualizations(VisualizationType type)
    {
      var visualizations = new ObservableCollection<Visualization>();

      foreach (Visualization visualization in this)
      {
        if (visualization.Type == type)
          visualizations.Add(visualization);
      }

      return visualizations;
    }

    /// <summary>
    /// Holds the same Visualization objects, not copies. They enter through the inherited Add, so
    /// this result's DataModified is not wired to them.
    /// </summary>
    public Visualizations GetVisualizationsCopyForModel(string model)
    {
      var result = new Visualizations();

      foreach (Visualization visualization in this)
      {
        if (visualization.Model == model)
          result.Add(visualization);
      }

      return result;
    }

    private void onDataModified(bool force)
    {
      if (DataModified != null)
        DataModified(force);
    }
    
    private void visualization_DataModified(bool force)
    {
      onDataModified(force);
    }
	}
}
