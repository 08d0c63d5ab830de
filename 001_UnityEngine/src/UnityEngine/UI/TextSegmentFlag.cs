/*
 * Holds a start and end integer pair that marks one text segment.
 */
namespace UnityEngine.UI
{
    public struct TextSegmentFlag
    {
        public int start;
        public int end;
    }
}
