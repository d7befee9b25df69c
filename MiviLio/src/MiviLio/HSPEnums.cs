/*
 * Declares the option sets for boundary conditions, flow method, gas flow method, constitutive
 * relationship and initial condition, each backed by short with members numbered from 1, so the
 * default zero value names no member.
 */
namespace MiviLio
{
    public enum eBottomBoundaryCondition : short
    {
        FreeDrainage = 1,
        FixedFlow = 2,
        FixedHead = 3
    }

    public enum eTopBoundaryCondition : short
    {
        Flow = 1,
        Head = 2
    }

    public enum eFlowMethod : short
    {
        Constant = 1,
        RichardsEquation = 2
    }

    public enum eGasFlowMethod : short
    {
        ConstantMassFlow = 1,
        ConstantMolarFlow = 2,
        ForcedConvection = 3
    }

    public enum eFlowConstitutiveRelationship : short
    {
        VanGenuchten = 1
    }

    public enum eInitialCondition : short
    {
        FromWaterContent = 1,
        FromHead = 2
    }
}
