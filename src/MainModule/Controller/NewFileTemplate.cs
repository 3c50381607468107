using ApplicationInterface;
using Lanreren.MainModule.GUI;

namespace Lanreren.MainModule.Controller
{
    public enum NewFileTemplate
    {
        Empty, Schema, UISample
    }
}
