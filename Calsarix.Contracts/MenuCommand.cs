/*
 * Plain IMenuCommand implementation whose execution simply invokes the assigned Action delegate.
 */
using System;
using Calsarix.Library;

namespace Calsarix.Contracts
{
    public class MenuCommand : IMenuCommand
    {
        public string Header { get; set; }

        public bool IsEnabled { get; set; }

        public string RegistreBefore { get; set; }

        public string RegistreAfter { get; set; }

        public Action<object> Action { get; set; }

        /// <summary>
        /// The parameterless form passes Header as the argument.
        /// </summary>
        public void Execute()
        {
            Execute(Header);
        }

        public void Execute(object parametr)
        {
            // With no Action assigned, executing does nothing.
            if (Action != null)
            {
                Action(parametr);
            }
        }
    }
}
