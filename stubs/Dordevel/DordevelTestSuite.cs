// Stand-in for Dordevel's test suite (Dordevel.DordevelTestSuite), a debug overlay of buttons: it keeps
// the buttons so that the host can list and press them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dordevel
{
    public class DordevelTestSuite
    {
        private readonly List<(string label, Action action)> buttons = new List<(string, Action)>();

        public static DordevelTestSuite Instance { get; } = new DordevelTestSuite();

        /// <summary>
        /// The labels on one line each, as Press takes them (a line break becomes a space).
        /// </summary>
        public IReadOnlyList<string> Labels => buttons.Select(b => b.label).ToList();

        public void ClearButtons()
        {
            buttons.Clear();
        }

        public void AddButton(string label, Action action)
        {
            buttons.Add((label.Replace("\n", " "), action));
        }

        /// <summary>
        /// Runs the button with this label, whatever the case; false when there is none.
        /// </summary>
        public bool Press(string label)
        {
            var button = buttons.FirstOrDefault(b => string.Equals(b.label, label, StringComparison.OrdinalIgnoreCase));
            button.action?.Invoke();
            return button.action != null;
        }
    }
}
