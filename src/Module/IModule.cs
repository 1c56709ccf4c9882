using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Model.Validator;

namespace CALRIBEX.TELRARA.Module
{
    /// <summary>
    /// A module: registers its types, claims, listeners and processes with the application's
    /// mapping, and checks afterwards that the application supplies what it needs.
    /// </summary>
    public interface IModule
    {
        void Apply(ApplicationMappingConfiguration owner);

        void Validate(ModelValidationResult result);
    }
}
