/*
 * Declares an empty marker attribute that carries no data and takes no constructor arguments.
 */
using System;

public sealed class NoGenLua : Attribute
{
    public NoGenLua() { }
}
