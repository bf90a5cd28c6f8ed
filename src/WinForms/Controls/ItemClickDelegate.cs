using System;

namespace Lanvoza.WinForms.Controls
{
    /// <summary>A cell of a list was clicked: its section and its index in the list.</summary>
    public delegate void ItemClickDelegate(Int32 section, Int32 index);
}
