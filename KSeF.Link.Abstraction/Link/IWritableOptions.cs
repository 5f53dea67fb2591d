/*
 * Extends IOptions with an Update method that applies changes through a supplied action.
 */
using Microsoft.Extensions.Options;
using System;

namespace KSeF.Link.Abstraction.Link
{
    public interface IWritableOptions<T> : IOptions<T> where T : class, new()
    {
        void Update(Action<T> applyChanges);
    }
}
