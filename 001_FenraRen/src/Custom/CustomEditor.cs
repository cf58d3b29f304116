/*
 * An Editor subtype that adds no members of its own.
 */
using Xamarin.Forms;

namespace FenraRen.Custom
{
    public class CustomEditor : Editor
    {
    }
}
