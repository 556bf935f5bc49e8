namespace FastListViewLib {
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// Callback contract between FastListView and its owner: the view holds no item data and asks
  /// this handler for every count, height and drawing step. Section and item indexes are zero-based
  /// positions; -1 is passed only where the comments below allow it, so handlers for cursors,
  /// clicks and tooltips must accept -1 rather than index into their own lists with it. Points
  /// given to those handlers are in view coordinates, while the two drawing methods receive a
  /// graphics already translated so the section title or item cell starts at {0,0}. All items
  /// within one section share the single height returned by ItemHeightInSection, so a section with
  /// 5 items of height 20 below a 30-pixel title spans 130 pixels. Returning null from a cursor
  /// method selects the default arrow.
  /// </summary>
  public interface IFastListViewDelegate {
    /// @brief Returns number of sections in the list
    int SectionCountForListView(FastListView view);

    /// @brief Returns the title heigt of the specified section
    int SectionTitleHeightForSection(FastListView view, int sectionIndex);

    /// @brief Draws title for the section at the specified position of the view.
    /// The whereToDraw graphics already contains translations and clip that
    /// restricts drawing to the section title rect, so the coordinates of the
    /// title will be translated automatically with top-left section title point
    /// set to {0,0}.
    void DrawSectionTitleForSection(FastListView view, int sectionIndex, Graphics whereToDraw, Point topleft);

    /// @brief Returns the number of items in the given section
    int ItemsInSection(FastListView view, int sectionIndex);

    /// @brief Returns the height of the item row in the given section
    int ItemHeightInSection(FastListView view, int sectionIndex);

    /// @brief Draws item at the specified position.
    /// The whereToDraw graphics already contains translations and clip that
    /// restricts drawing to the item cell, so the coordinates of the cell
    /// will be translated automatically with top-left cell point set to {0,0}.
    void DrawItem(FastListView view, int sectionIndex, int itemIndex, Graphics whereToDraw, Point topleft);

    /// @brief Returns the text of the tooltip to show for the given item
    string TooltipForItem(FastListView view, int sectionIndex, int itemIndex);

    /// @brief Returns the cursor to show when hovering mouse over the given
    /// point in the item section header. sectionIndex parameter may be set to
    /// -1 if mouse is at the top part of the view, above all section headers.
    /// \param sectionIndex index of the hovered section, or -1 if the mouse is above all sections.
    /// \param point in view coordinates.
    /// \return if null, returned default arrow cursor.
    Cursor CursorForPointInSectionHeader(FastListView view, int sectionIndex, Point point);

    /// @brief Same as CursorForPointInSectionHeader(), but applies to items
    /// \param sectionIndex index of the section we are hovering in, -1 if above
    /// all sections
    /// \param itemIndex index of item we are above, -1 if above first item or
    /// below last item.
    /// \param point in view coordinates.
    /// \return if null, the default arrow cursor is returned.
    Cursor CursorForPointInItem(FastListView view, int sectionIndex, int itemIndex, Point point);

    /// @brief Called when user clicks mouse in the specified point in section
    /// header of the specified section. sectionIndex may be set to -1 if the
    /// point is above all section headers
    void MouseClickInSectionHeader(FastListView view, int sectionIndex, Point point);

    /// @brief Called when user clicks mouse in the specified point in item
    /// of the specified section. sectionIndex and/or itemIndex may be set to
    /// -1 if the point is above all section headers of first section, or
    /// below all items in the last section, respectively.
    void MouseClickInItem(FastListView view, int sectionIndex, int itemIndex, Point point);

    /// @brief Determines wether tooltip should be shown in the given
    /// sectionIndex + itemIndex, at the given point
    bool ShowTooltipInItem(FastListView view, int sectionIndex, int itemIndex, Point point);
  }
}
