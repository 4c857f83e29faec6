/*
 * Mutable value type holding three integers named Pos, Course and Ves.
 */
namespace SymeVik.GameLogic
{
    public struct PosCourseVes
    {
        public int Pos;
        public int Course;
        public int Ves;
    }
}
