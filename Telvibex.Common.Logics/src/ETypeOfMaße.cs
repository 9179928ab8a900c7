/*
 * Values that tell apart length and width measures from wall-thickness measures.
 */
namespace Telvibex.Common.Logics
{
    public enum ETypeOfMaße
    {
        Undef = 0,
        LängsUndQuermaße = 1,
        WanddickenMaße = 2
    }
}
