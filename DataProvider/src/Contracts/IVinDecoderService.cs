/*
 * Contract for decoding a VIN asynchronously into an NHTSA result, which may be null.
 */
using System.Threading.Tasks;
using DataProvider.Models.NHTSA;

namespace DataProvider.Contracts;

public interface IVinDecoderService
{
    Task<DecodeVinResult?> DecodeVinAsync(string vin);
}
