/*
 * Declares twenty lowercase color names as an enum, starting at black.
 */
using UnityEngine;
   
public enum RichTextColor
{
    black, blue, brown, cyan, darkblue, magenta, green, grey, lightblue, lime, maroon, navy, olive, orange, purple, red, silver, teal, white, yellow
}
