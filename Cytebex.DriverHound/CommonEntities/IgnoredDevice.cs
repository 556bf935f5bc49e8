/*
 * Subtype of IgnoredItem that adds no members of its own.
 */
using System.Xml.Serialization;

namespace Cytebex.DriverHound.CommonEntities
{
	public class IgnoredDevice : IgnoredItem
	{
	}
}
