/*
 * Command contract pairing two Execute overloads with an assignable Action delegate.
 */
using System;

namespace Calsarix.Contracts
{
    public interface ICommand
    {
        void Execute();

        void Execute(object parametr);

        Action<object> Action { get; set; }
    }
}
