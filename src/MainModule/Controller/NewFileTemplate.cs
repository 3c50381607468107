/*
 * Defines an enum with three choices: Empty, Schema and UISample.
 */
namespace Lanreren.MainModule.Controller
{
    public enum NewFileTemplate
    {
        /// <summary>
        /// Empty has the value zero, so it is the default for an unset field.
        /// </summary>
        Empty, Schema, UISample
    }
}
