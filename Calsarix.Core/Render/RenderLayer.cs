/*
 * Names drawing layers, with values from Background at 0 up to Function at 4.
 */
namespace Calsarix.Core.Render
{
    enum RenderLayer
    {
        Background = 0,
        AuxiliaryBackground,
        Infrastructure,
        Labels,
        Function
    }

}
