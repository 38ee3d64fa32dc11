// Replaces part of Apex Path (not the vendor's code): a namespace the scripts import but use nothing from.
namespace Apex.LoS
{
}
