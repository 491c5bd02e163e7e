/*
 * Copies the model files listed in iGrid rows to new locations, renames virtual components, sets
 * part numbers, and repoints assemblies and drawings from the source files to the copies. Each row
 * holds a source path in MG.Path and a destination built as MG.Path1 + backslash + MG.Name_B +
 * MG.Type. A row whose Path contains MC.Pilcrow is a virtual component: the text before the marker
 * is the file that contains it, and Path1 is then a file rather than a folder. Progress is
 * reported through OnProcessFinished, and a row whose step throws is coloured yellow. ReplaceParts
 * and ReplaceDrawing only repoint to copies that already exist on disk, so CopyFiles has to run
 * before them.
 */
using Inventor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using TenTec.Windows.iGridLib;

namespace MegaPart
{
  public static partial class MyGrid
  {
    

    /// <summary>
    /// For a virtual row, the text before MC.Pilcrow is matched against the Path of every row in
    /// the grid, and the first match's destination (Path1 + backslash + Name_B + Type) is returned,
    /// or "" if no row matches. Any other row returns its own destination.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetFilePath(this iGRow row, string filePath)
    {
      if (filePath.Contains(MC.Pilcrow))
      {
        filePath = filePath.Substring(0, filePath.IndexOf(MC.Pilcrow));
        foreach (iGRow item in row.Grid.Rows )
        {
          string filePath_ = item.Cells[MG.Path].Text;
          if (MyUtil.Equals1(filePath, filePath_))
          {
            filePath_ = item.Cells[MG.Path1].Text + MC.Bslash;
            filePath_ += item.Cells[MG.Name_B].Text;
            filePath_ += item.Cells[MG.Type].Text;
            return filePath_;
          }
        }
        return "";
      }
      return row.Cells[MG.Path1].Text + MC.Bslash + row.Cells[MG.Name_B].Text + row.Cells[MG.Type].Text;
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    public static List<string> CopyFiles(this iGrid iGrid1)
    {
      // Only destinations actually written by SaveAs are collected, so skipped rows and failed
      // rows are left out.
      List<string> result = new List<string>();
      foreach (iGRow row in iGrid1.Rows)
      {
        if (! IsSkip(row))
        {
          string filePath = row.Cells[MG.Path].Text;

          // Virtual components have no file of their own to copy; RenameVirtualParts handles them.
          if (filePath.Contains(MC.Pilcrow))
          {
            continue;
          }

          string directoryName = row.Cells[MG.Path1].Text;

          // The folder is created before the source is checked, so it can exist even when nothing
          // gets copied into it.
          if (!Directory.Exists(directoryName))
          {
            Directory.CreateDirectory(directoryName);
          }

          // The message is sent before the try block, so progress is shown even for rows that are
          // skipped later.
          OnProcessFinished(new MyEventArgs("kopiere " + Path.GetFileName(filePath)));
          
          try
          {
            string destFile = GetFilePath1(row);

            if (!File.Exists(filePath))
            {
              continue;
            }
            // An old copy is removed first. If it is still there after MyUtil.DeleteFile, the row
            // is skipped without being marked.
            if (File.Exists(destFile))
            {
              MyUtil.DeleteFile(destFile);
              if (File.Exists(destFile))
              {
                continue;
              }
            }

            Document document = MyCad.GetDocument(filePath, false);
            if (document == null)
            {
              continue;
            }
            // When the source document already has the destination name, SaveAs would target the
            // file itself, so the row is skipped.
            if (MyUtil.Equals1(document.FullFileName, destFile))
            {
              continue;
            }

            // With the second argument true, Inventor saves a copy, and the open document keeps
            // its source name.
            document.SaveAs(destFile, true);
            result.Add(destFile);
          }
          catch
          {
            row.CellStyle.BackColor = Color.Yellow;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Renames a virtual component inside an assembly file that already exists. The new name is
    /// Path1 + MC.Pilcrow + Name_B, and it is passed to MyCad.RenameVirtualPart together with the
    /// current marker path.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void RenameVirtualParts(this iGrid iGrid1)
    {
      // Holds only renames for which MyCad.RenameVirtualPart returned non-null, so a later row
      // aiming at the same new name is skipped. The default comparer is case-sensitive.
      HashSet<string> renamed = new HashSet<string>();
      foreach (iGRow row in iGrid1.Rows)
      {
        // The as bool? cast treats a null or non-bool Use value as unchecked.
        if (!row.Visible || (!(row.Cells[MG.Use].Value as bool?).GetValueOrDefault()))
        {
          continue;
        }
        
        string filePath = row.Cells[MG.Path].Text;
        if (! filePath.Contains(MC.Pilcrow))
        {
          continue;
        }
        
        string destFile = row.Cells[MG.Path1].Text;
        // Path1 must name an existing file here, since the virtual component lives inside it.
        if (! File.Exists(destFile))
        {
          continue;
        }
        destFile = destFile + MC.Pilcrow + row.Cells[MG.Name_B].Text;
        if (MyUtil.Equals1(filePath, destFile) || renamed.Contains(destFile))
        {
          continue;
        }

        string text = row.Cells[MG.Name_B].Text;
        OnProcessFinished(new MyEventArgs("rename " + text));
        try
        {
          if (MyCad.RenameVirtualPart(filePath, destFile) != null)
          {
            renamed.Add(destFile);
          }
        }
        catch (Exception ex)
        {
          row.CellStyle.BackColor = Color.Yellow;
        }
      }
    }

    /// <summary>
    /// Returns the checked rows' destinations (from GetFilePath1) that differ from the source and
    /// already exist on disk. CopyFiles deletes files like these before writing. Duplicates are
    /// dropped using List.Contains, which compares exactly, including case.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static List<string> CheckFileExists(this iGrid iGrid1)
    {
      List<string> result = new List<string>();
      foreach (iGRow row in iGrid1.Rows)
      {
        if (! (bool)row.Cells[MG.Use].Value)
        {
          continue;
        }

        string filePath = row.Cells[MG.Path].Text;
        string destFile = GetFilePath1(row);

        if (!MyUtil.Equals1(filePath, destFile) && File.Exists(destFile) && !result.Contains(destFile))
        {
          result.Add(destFile);
        }
      }
      return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static List<string> GetExistingFiles(this iGrid iGrid1)
    {
      // OrdinalIgnoreCase merges destinations that differ only in letter case into one entry, and
      // the list built from the set has no guaranteed order.
      HashSet<string> existing = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

      foreach (iGRow row in iGrid1.Rows)
      {
        if (! (row.Cells[MG.Use].Value as bool?).GetValueOrDefault())
        {
          continue;
        }
        string filePath = row.Cells[MG.Path].Text ?? string.Empty;
        string destFile = GetFilePath1(row);
        if (MyUtil.Equals1(filePath, destFile))
        {
          continue;
        }
        if (File.Exists(destFile))
        {
          existing.Add(destFile);
        }
      }
      return existing.ToList();
    }

    /// <summary>
    /// Writes Name_B into property id 5 of the PartNumberPropertySetName set for every visible row;
    /// the Use flag is not checked. The changed documents are left open, and this method does not
    /// save them.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void SetPartNumber(this iGrid iGrid1)
    {
      foreach (iGRow row in iGrid1.Rows)
      {
        if (!row.Visible)
        {
          continue;
        }
        OnProcessFinished(new MyEventArgs("set partnumber " + row.Cells[MG.Name_B].Text));
        try
        {
          
          string destFile = row.Cells[MG.Path1].Text;

          // An existing Path1 file is taken as the assembly holding the row's virtual component.
          // If the file opens as some other document type, nothing is changed.
          if (File.Exists(destFile)) 
          {
            AssemblyDocument assembly;
            if ((assembly = (MyCad.OpenDocument(destFile, false) as AssemblyDocument)) != null)
            {
              string name = row.Cells[MG.Name_B].Text;

              foreach (ComponentOccurrence occurrence in assembly.ComponentDefinition.Occurrences)
              {
                VirtualComponentDefinition virtualComponentDefinition;
                // Virtual components are found by DisplayName, so every virtual occurrence whose
                // name matches gets the value.
                if ((virtualComponentDefinition = (occurrence.Definition as VirtualComponentDefinition)) != null && MyUtil.Equals1(virtualComponentDefinition.DisplayName, name))
                {
                  PropertySet propertySet = virtualComponentDefinition.PropertySets[Names.PartNumberPropertySetName];
                  // Property id 5 in the property set keyed by PartNumberPropertySetName receives the destination
                  // file name as part number.
                  int num = 5;
                  if (propertySet.get_ItemByPropId(num) != null)
                  {
                    propertySet.get_ItemByPropId(num).Value = row.Cells[MG.Name_B].Text;
                  }
                }
              }
            }
          }
          else
          {
            // Here Path1 is a folder, so the row's copied file is opened through its full
            // destination path.
            destFile = row.Cells[MG.Path1].Text + MC.Bslash + row.Cells[MG.Name_B].Text + row.Cells[MG.Type].Text;
            Document document;
            if ((document = MyCad.GetDocument(destFile, false)) == null)
            {
              continue;
            }
            PropertySet propertySet = document.PropertySets[Names.PartNumberPropertySetName];
            int num = 5;
            if (propertySet.get_ItemByPropId(num) != null)
            {
              propertySet.get_ItemByPropId(num).Value = row.Cells[MG.Name_B].Text;
            }
          }
                
          

        }
        catch
        {
          row.CellStyle.BackColor = Color.Yellow;
        }

      }
    }

    /// <summary>
    /// Builds a map from source path to destination for rows that are not skipped and not virtual;
    /// a later row with the same Path overwrites an earlier one. It then walks the GetTargetFile
    /// assembly and its subassemblies breadth-first, replacing every mapped occurrence with its
    /// copy, and finally updates and saves the target.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void ReplaceParts(this iGrid iGrid1)
    {
      Dictionary<string, string> dictionary = new Dictionary<string, string>();

      foreach (iGRow row in iGrid1.Rows)
      {
        if (IsSkip(row))
        {
          continue;
        }
        string filePath = row.Cells[MG.Path].Text;
        if (filePath.Contains(MC.Pilcrow))
        {
          continue;
        }
        string destFile = row.Cells[MG.Path1].Text;
        destFile = destFile + MC.Bslash + row.Cells[MG.Name_B].Text + row.Cells[MG.Type].Text;
        dictionary[filePath] = destFile;
      }
      string targetFile = GetTargetFile(iGrid1);
      if (!File.Exists(targetFile))
      {
        return;
      }
      AssemblyDocument assemblyDocument;
      if ((assemblyDocument = (MyCad.OpenDocument(targetFile, true) as AssemblyDocument)) == null)
      {
        return;
      }
      // The queue starts with the target assembly and is fed each subassembly found, so nested
      // levels are searched too.
      Queue<AssemblyDocument> queue = new Queue<AssemblyDocument>();
      queue.Enqueue(assemblyDocument);
      while (queue.Count > 0)
      {
        AssemblyDocument assembly = queue.Dequeue();
        // The occurrences are collected into a snapshot first, because Replace changes the
        // assembly while the loop is still running.
        List<ComponentOccurrence> list = new List<ComponentOccurrence>();
        foreach (ComponentOccurrence componentOccurrence in assembly.ComponentDefinition.Occurrences)
        {
          list.Add(componentOccurrence);
        }
        foreach (ComponentOccurrence occurrence in list)
        {
          if (!occurrence.Excluded && !occurrence.Suppressed && occurrence.ReferencedDocumentDescriptor != null && !occurrence.ReferencedDocumentDescriptor.ReferenceMissing)
          {
            string fullFileName = occurrence.ReferencedFileDescriptor.FullFileName;
            // The dictionary key is the source path exactly as written in the grid, so a reference
            // whose path differs only in case is not matched. An occurrence that keeps its path or
            // whose copy is missing is not replaced, but a subassembly is still searched below.
            if (dictionary.TryGetValue(fullFileName, out var fileName) && !MyUtil.Equals1(fullFileName, fileName) && File.Exists(fileName))
            {
              OnProcessFinished(new MyEventArgs("Ersetze Komponente " + occurrence.Name));
            
              try
              {
                PartDocument partDocument;
                // Content Center members are replaced one occurrence at a time (ReplaceAll false).
                // Any other component uses ReplaceAll true, which swaps every occurrence of it in
                // this assembly.
                if ((partDocument = (occurrence.Definition.Document as PartDocument)) != null && partDocument.ComponentDefinition.IsContentMember)
                {
                  occurrence.Replace(fileName, false);
                }
                else
                {
                  occurrence.Replace(fileName, true);
                }
              }
              catch (Exception e1)
              {
                // A failed replacement shows a message box and the walk goes on with the next
                // occurrence.
                MessageBox.Show(occurrence.Name + MC.Cr + e1.Message);
              }
            }
              
            // This runs after any replacement, so the subassembly enqueued is the document the
            // occurrence references at this point.
            if (occurrence.DefinitionDocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
            {
              AssemblyDocument subassembly;
              if ((subassembly = (occurrence.Definition.Document as AssemblyDocument)) != null)
              {
                queue.Enqueue(subassembly);
              }
            }
          }
        }
      }
      assemblyDocument.Update2(true);
      // The first argument true also saves the documents changed beneath the target.
      assemblyDocument.Save2(true, Type.Missing);
    }

    /// <summary>
    /// Uses the same source-to-destination map as ReplaceParts, but opens each destination copy
    /// itself. Inside copies that are assemblies, it replaces top-level occurrences whose
    /// referenced path is a map key. At the end only the target document is saved, with its
    /// dependents.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void ReplaceParts1(this iGrid iGrid1)
    {
      Dictionary<string, string> dictionary = new Dictionary<string, string>();
      foreach (iGRow row in iGrid1.Rows)
      {
        if (!IsSkip(row))
        {
          string filePath = row.Cells[MG.Path].Text;
          if (!filePath.Contains(MC.Pilcrow))
          {
            string destFile = row.Cells[MG.Path1].Text + MC.Bslash + row.Cells[MG.Name_B].Text + row.Cells[MG.Type].Text;
            dictionary[filePath] = destFile;
          }
        }
      }

      string targetFile = GetTargetFile(iGrid1);
      if (! File.Exists(targetFile))
      {
        return;
      }

      Document targetDocument = MyCad.OpenDocument(targetFile, true);
      if (targetDocument == null)
      {
        return;
      }
      
      foreach (KeyValuePair<string, string> kvp in dictionary)
      {
        Document sourceDocument = MyCad.OpenDocument(kvp.Value, false);

        if (sourceDocument == null)
        {
          continue;
        }

        string sourceTitle = Path.GetFileName(sourceDocument.FullFileName);
        if (sourceDocument is AssemblyDocument assemblyDocument)
        {
          foreach (ComponentOccurrence item in assemblyDocument.ComponentDefinition.Occurrences.Cast<ComponentOccurrence>().ToList())
          {
            // Unlike ReplaceParts, an unresolved reference is not filtered out here; only a
            // missing file descriptor is.
            if (item.Excluded || item.Suppressed || (item.ReferencedFileDescriptor == null) )
            {
              continue;
            }
            string oldName = item.ReferencedFileDescriptor.FullFileName;
            
            if (!dictionary.ContainsKey(oldName))
            {
              continue;
            }

            OnProcessFinished(new MyEventArgs("Ersetze Komponente " + item.Name));

            try
            {

              // Top-level occurrences have no ParentOccurrence. For a nested one, its parent is
              // put into edit mode before the replacement.
              if (item.ParentOccurrence != null)
              {
                item.ParentOccurrence.Edit();
              }

              string newName = dictionary[oldName];
              // A mapped entry whose destination equals its source is reported but left unchanged.
              if (!MyUtil.Equals1(oldName, newName))
              {
                PartDocument part;
                if ((part = (item.Definition.Document as PartDocument)) != null && part.ComponentDefinition.IsContentMember)
                {
                  item.Replace(newName, false);
                }
                else
                {
                  item.Replace(newName, true);
                }
              }                
              

            }
            catch ( Exception e1)
            {
              MessageBox.Show(e1.Message + MC.Cr + e1.StackTrace);
            }
          }
        }

      }

      targetDocument.Save2(true, Type.Missing);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void ReplaceOLE(ReferencedOLEFileDescriptor fd, string name, string name1)
    {
      // Only linked OLE references are handled; embedded ones are ignored.
      if (fd.OLEDocumentType == OLEDocumentTypeEnum.kOLEDocumentLinkObject)
      {
        string fStr = fd.FullFileName;

        string fullFileName = fStr;
        string path = "";

        string text2 = Path.GetDirectoryName(path);
        string[] array = fStr.Split(new char[] { '\\' });
        string[] array2 = path.Split(new char[] { '\\' });
        int num = Math.Min(array.Length, array2.Length);
        string value = "";
        bool flag = true;

        // Collects the segments of fStr starting from the first one that differs from path
        // (compared case-insensitively), each followed by a backslash except the segment at the
        // final index num. If the very first segment differs, it is not included.
        for (int i = 1; i <= num; i++)
        {
          if (flag)
          {
            if (string.Compare(array[i - 1].ToLower(), array2[i - 1].ToLower()) != 0)
            {
              flag = false;
              if (i != 1)
              {
                value = value + array[i - 1] + MC.Bslash;
              }

            }
          }
          else
          {
            value += ((i == num) ? array[i - 1] : (array[i - 1] + MC.Bslash));
          }
        }
        // The linked file is copied, overwriting any existing file, and the descriptor is then
        // repointed to the copy. A link whose file is missing is left unchanged.
        if (File.Exists(fStr))
        {

          fullFileName = text2 + name1 + MC.Bslash + value;
          string directoryName = Path.GetDirectoryName(fullFileName);
          if (!Directory.Exists(directoryName))
          {
            Directory.CreateDirectory(directoryName);
          }
          File.Copy(fStr, fullFileName, true);
          fd.FileDescriptor.ReplaceReference(fullFileName);
        }
      }
    }
      
    /// <summary>
    /// For each non-virtual row, copies the drawing that sits beside the source model (same path,
    /// Type1 extension) to the destination with the same extension. It then opens that copy and
    /// repoints its references to copied models.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void ReplaceDrawing(this iGrid iGrid1)
    {
      // Unlike the other replace methods, this map takes every non-virtual row, whether or not
      // IsSkip would skip it.
      Dictionary<string, string> dictionary = new Dictionary<string, string>();

      foreach (iGRow row in iGrid1.Rows)
      {
        
        string filePath = row.Cells[MG.Path].Text;
        if (filePath.Contains(MC.Pilcrow))
        {
          continue;
        }
        string destFile = row.Cells[MG.Path1].Text;
        destFile = destFile + MC.Bslash + row.Cells[MG.Name_B].Text + row.Cells[MG.Type].Text;
        dictionary[filePath] = destFile;

      }

      foreach (iGRow row in iGrid1.Rows)
      {
        string filePath = row.Cells[MG.Path].Text;
        // The drawing is assumed to sit next to its model with the master ending in place of the
        // model extension; the pilcrow test reads the row's own path, since this change can drop
        // a pilcrow that follows the last dot.
        filePath = Path.ChangeExtension(filePath, row.Cells[MG.Type1].Text);
        if (row.Cells[MG.Path].Text.Contains(MC.Pilcrow))
        {
          continue;
        }

        OnProcessFinished(new MyEventArgs("replace " + Path.GetFileName(filePath)));

        Document drawing = MyCad.OpenDocument(filePath, false);
        if (drawing == null)
        {
          continue;
        }

        // The indexer cannot miss here, because the first loop added a key for every row whose
        // Path has no pilcrow.
        string destFile = dictionary[row.Cells[MG.Path].Text];
        destFile = Path.ChangeExtension(destFile, row.Cells[MG.Type1].Text);

        try
        {
          // A failed SaveAs marks the row and skips it, so no stale file at destFile is changed.
          drawing.SaveAs(destFile, true);
          // The source drawing is closed before the copy is opened, so two documents from the same
          // drawing are not open at once.
          drawing.Close(false);
        }
        catch (Exception)
        {
          row.CellStyle.BackColor = Color.Yellow;
          continue;
        }
        Document copy = MyCad.OpenDocument(destFile, false);
        if (copy == null)
        {
          continue;
        }
        // References are matched by exact path, and one is repointed only when its copy exists;
        // others keep pointing to the source.
        foreach (FileDescriptor fd in copy.File.ReferencedFileDescriptors)
        {
          string fullFileName = fd.FullFileName;
          if (!dictionary.ContainsKey(fullFileName))
          {
            continue;
          }
          string newName = dictionary[fullFileName];

          if (File.Exists(newName))
          {
            fd.ReplaceReference(newName);

            continue;
          }


        }

        // The copy is updated and saved with its dependents, then closed so the next row starts
        // clean.
        copy.Update2(true);
        copy.Save2(true, Type.Missing);
        copy.Close(false);

      }
    }
  }
}
