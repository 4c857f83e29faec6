/*
 * Mutable value type pairing two integers, a Start and an End.
 */
namespace SymeVik.GameLogic
{
    public struct StartEnd
    {
        public int Start;
        public int End;
    }
}
