/*
 * Positional record bundling a template's identity, incident type, default vehicle count and
 * calculator names.
 */
namespace DataProvider.Services;

internal sealed record CustomTemplateDto(
	string   Id,
	string   Name,
	string   Description,
	string   IncidentType,
	int      DefaultVehicleCount,
	string[] RecommendedCalculators);
