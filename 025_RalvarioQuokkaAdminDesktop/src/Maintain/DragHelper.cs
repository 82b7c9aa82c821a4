using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
  /// <summary>
  /// T must be the element type of the grid's DataSource, which must be an IList&lt;T&gt;, or the
  /// casts in ResetData fail.
  /// </summary>
  public class DragHelper<T>
  {
    Rectangle dragBoxFromMouseDown;
    int rowIndexFromMouseDown;
    int rowIndexOfItemUnderMouseToDrop;
    DataGridView dgvAllReg;
    /// <summary>
    /// Makes the grid editable and a drop target. Call once per grid, because each call subscribes
    /// the handlers again.
    /// </summary>
    public void DragGridRow(DataGridView gvMain)
    {
      dgvAllReg = gvMain;
      dgvAllReg.ReadOnly = false;
      dgvAllReg.AllowDrop = true;
      dgvAllReg.MouseMove += dgvAllReg_MouseMove;
      dgvAllReg.MouseDown += dgvAllReg_MouseDown;
      dgvAllReg.DragOver += dgvAllReg_DragOver;
      dgvAllReg.DragDrop += dgvAllReg_DragDrop;
    }
    void dgvAllReg_MouseMove(object sender, MouseEventArgs e)
    {
      // A drag starts only after a left-button press on a row and a move outside the DragSize box
      // around that press.
      if ((e.Button & MouseButtons.Left) == MouseButtons.Left
      && dragBoxFromMouseDown != Rectangle.Empty
      && !dragBoxFromMouseDown.Contains(e.X, e.Y))
      {
        /* Proceed with the drag and drop, passing in the row. */
        dgvAllReg.DoDragDrop(dgvAllReg.Rows[rowIndexFromMouseDown],
        DragDropEffects.Move);
      }
    }

    void dgvAllReg_MouseDown(object sender, MouseEventArgs e)
    {
      // HitTest gives -1 when the press is on a header or on empty area, which clears the drag box
      // below.
      rowIndexFromMouseDown = dgvAllReg.HitTest(e.X, e.Y).RowIndex;
      if (rowIndexFromMouseDown != -1)
      {
        /* Remember the point where the mouse down occurred.
        * The DragSize indicates the size that the mouse can move before
        * a drag event should be started. */
        Size dragSize = SystemInformation.DragSize;

        /* Create a rectangle using the DragSize, with the mouse position being
        * at the center of the rectangle. */
        dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
      }
      else
      {
        /* Reset the rectangle if the mouse is not over an item in the DataGridView. */
        dragBoxFromMouseDown = Rectangle.Empty;
      }
    }

    void dgvAllReg_DragOver(object sender, DragEventArgs e)
    {
      e.Effect = DragDropEffects.Move;
    }

    void dgvAllReg_DragDrop(object sender, DragEventArgs e)
    {
      // DragEventArgs carries screen coordinates, and HitTest needs client coordinates.
      Point clientPoint = dgvAllReg.PointToClient(new Point(e.X, e.Y));

      /* Get the row index of the item the mouse is below. 
      * The mouse locations are relative to the screen, so they must be 
      * converted to client coordinates.
      * */
      rowIndexOfItemUnderMouseToDrop = dgvAllReg.HitTest(clientPoint.X, clientPoint.Y).RowIndex;
      /* If the drag operation was a move then remove and insert the row.*/
      if (e.Effect == DragDropEffects.Move)
      {
        ResetData(e);
      }
    }

    private void ResetData(DragEventArgs e)
    {
      DataGridViewRow rowToMove = e.Data.GetData(
          typeof(DataGridViewRow)) as DataGridViewRow;
      if (rowToMove == null)
      {
        return;
      }

      T itemToMove = (T)rowToMove.DataBoundItem;

      IList<T> myList = dgvAllReg.DataSource as IList<T>;

      // The item is removed before the insert, so indices after it shift up. Dragging row 1 onto
      // row 4 leaves the item at index 4, and old rows 2 to 4 become 1 to 3.
      myList.RemoveAt(rowIndexFromMouseDown);

      int targetIndex = 0;

      // A drop below the last row, or off any row, appends the item.
      if (rowIndexOfItemUnderMouseToDrop == -1)//拽至最下
      {
        myList.Add(itemToMove);
        targetIndex = myList.Count - 1;
      }
      else if (rowIndexOfItemUnderMouseToDrop == 0)//拽至最上
      {
        targetIndex = 0;
        myList.Insert(targetIndex, itemToMove);
      }
      else if (rowIndexOfItemUnderMouseToDrop > 0)//拽至中間
      {
        targetIndex = rowIndexOfItemUnderMouseToDrop;
        myList.Insert(targetIndex, itemToMove);
      }
      else
      {
        return;
      }

      if (myList.Count > 0)
      {
        dgvAllReg.Rows[targetIndex].Selected = true;
      }
      dgvAllReg.Refresh();
    }
  }
}
