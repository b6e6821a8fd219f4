/*
 * Kinds of interactive object; Interactive.IsType compares the stored kind with one of these.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public enum InteractiveType
    {
        Tile, CodeField, Container, Card, Key, TableTop, Lock, Drawer
    }
}
