namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// The Kind of an instruction group and its links; every item has a slot for each of these.
    /// </summary>
    public static class InstructionKind
    {
        public const int Normal = 1;

        public const int Substitution = 2;

        public const int Conditional = 3;
    }
}
