/*
 * Declares an empty internal class that implements no interface.
 */
namespace DataProvider.Models;

class SpeedS3State
{
}
