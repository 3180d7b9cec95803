namespace DalsaVio.VelraBex
{
}
