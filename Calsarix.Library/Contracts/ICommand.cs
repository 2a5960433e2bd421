/*
 * Command contract exposing an assignable Action and parameterless or one-argument Execute.
 */
namespace Calsarix.Library.Contracts
{
    using System;

    public interface ICommand
    {
        void Execute();

        void Execute(object parametr);

        Action<object> Action { get; set; }
        
    }
}
