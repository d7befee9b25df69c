/*
 * Four logical operators, numbered in declaration order: Not 0, And 1, Or 2, Xor 3.
 */
namespace IxdaLio.DrariRix.Searching
{
    public enum LogicalOperator
    {
        Not,
        And,
        Or,
        Xor,
    }
}
