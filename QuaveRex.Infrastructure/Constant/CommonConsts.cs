namespace QuaveRex.Infrastructure.Constant
{
    public static class CommonConsts
    {
        public const char COMMA_CHAR = ',';
    }
}
