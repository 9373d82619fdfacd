namespace QuaveRex.Infrastructure.DataAccess.Enums
{
    public enum DocumentMainType
    {
        Unspecified,
        Act,
        Analysis,
        BasicLegalDocuments,
        Calculation,
        Commentary,
        Decree,
        Doctrine,
        InternalAct,
        Jurisprudence,
        Law,
        Legislation,
        Literature,
        Monograph,
        Object,
        Procedure,
        Publication,
        Qa,
        Regulation,
        Single,
        Tool,
        VolLegis
    }
}
