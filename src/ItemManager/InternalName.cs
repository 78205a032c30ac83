/*
 * Attribute that carries one string, given to its constructor, in a read-only field.
 */
using System;

namespace ItemManager
{
    public class InternalName : Attribute
    {
        public readonly string internalName;
        public InternalName(string internalName) => this.internalName = internalName;
    }
}
