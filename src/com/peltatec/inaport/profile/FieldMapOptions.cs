namespace com.peltatec.inaport.profile
{
    /// <summary>
    /// How the mapping set a target field: IsMapped when a map pair wrote it, and
    /// SkipTargetNotBlank when the value must only go into a blank target.
    /// </summary>
    public class FieldMapOptions
    {
        public bool IsMapped;
        public bool SkipTargetNotBlank;
    }
}
