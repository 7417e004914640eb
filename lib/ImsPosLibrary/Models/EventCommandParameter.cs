using System;

namespace ImsPosLibrary.Models
{
    /// <summary>
    /// What an event bound to a command hands the command: the binding's own parameter (the row
    /// or value the event belongs to) and the event's arguments (a key press, a new grid row, ...).
    /// </summary>
    public class EventCommandParameter
    {
        public object CommandParameter { get; set; }
        public EventArgs e { get; set; }
    }
}
