/*
 * Wrapper over the Windows power-management (PowrProf) functions. Schemes, subgroups and settings
 * are addressed by GUIDs, and overloads take one, two or three GUIDs to select a scheme, a
 * subgroup within it, or a setting within that subgroup. Reads cover capabilities, the active
 * scheme, enumeration, names, descriptions, current and default AC/DC value indexes and range
 * limits. Writes cover values, defaults, names, attributes, range limits and possible values, as
 * well as scheme duplication, deletion, activation and restoring defaults.
 */
using System;

namespace GarriVel.AlienFusion.Domain
{
	public interface IPowerProf
	{
		SYSTEM_POWER_CAPABILITIES GetPwrCapabilities();
		Guid PowerGetActiveScheme();
		/// <summary>
		/// Each enumeration overload returns the GUID found at an index: a scheme, a subgroup of a
		/// scheme, or a setting of a subgroup.
		/// </summary>
		Guid PowerEnumerate(int index);
		Guid PowerEnumerate(int index, Guid scheme);
		Guid PowerEnumerate(int index, Guid scheme, Guid subGroup);
		string PowerReadFriendlyName(Guid scheme);
		string PowerReadFriendlyName(Guid scheme, Guid subGroup);
		string PowerReadFriendlyName(Guid scheme, Guid subGroup, Guid setting);
		string PowerReadDescription(Guid scheme);
		string PowerReadDescription(Guid scheme, Guid subGroup);
		string PowerReadDescription(Guid scheme, Guid subGroup, Guid setting);
		bool isPwrHibernateAllowed();
		bool isHiddenSetting(Guid subGroup, Guid setting);
		bool isRangePowerSetting(Guid subGroup, Guid setting);
		string PowerReadValueUnitsSpecifier(Guid subGroup, Guid setting);
		/// <summary>
		/// AC indexes apply on external power and DC indexes on battery; the Default variants read
		/// the scheme's default index rather than the current one.
		/// </summary>
		int PowerReadACValueIndex(Guid scheme, Guid subGroup, Guid setting);
		int PowerReadDCValueIndex(Guid scheme, Guid subGroup, Guid setting);
		int PowerReadDCDefaultIndex(Guid scheme, Guid subGroup, Guid setting);
		int PowerReadACDefaultIndex(Guid scheme, Guid subGroup, Guid setting);
		void PowerWriteACValueIndex(Guid scheme, Guid subGroup, Guid setting, int value);
		void PowerWriteDCValueIndex(Guid scheme, Guid subGroup, Guid setting, int value);
		Guid PowerDuplicateScheme(Guid source);
		void PowerWriteFriendlyName(Guid scheme, string name);
		void PowerDeleteScheme(Guid scheme);
		void PowerSetActiveScheme(Guid scheme);
		int PowerReadValueMin(Guid subGroup, Guid setting);
		/// <summary>
		/// The maximum is unsigned while the minimum and increment are signed, so callers comparing
		/// values against these bounds must widen them, as Range does.
		/// </summary>
		uint PowerReadValueMax(Guid subGroup, Guid setting);
		int PowerReadValueInc(Guid subGroup, Guid setting);
		string PowerReadPossibleFriendlyName(int index, Guid subGroup, Guid setting);
		void PowerRestoreDefaultPowerSchemes();
		void PowerRestoreIndividualDefaultPowerScheme(Guid scheme);
		void PowerCreateSetting(Guid subGroup, Guid setting);
		void PowerWriteFriendlyName(Guid scheme, Guid subGroup, string name);
		void PowerWriteFriendlyName(Guid scheme, Guid subGroup, Guid setting, string name);
		void PowerWriteDescription(Guid scheme, Guid subGroup, string name);
		void PowerWriteDescription(Guid scheme, Guid subGroup, Guid setting, string name);
		void PowerWriteSettingAttributes(Guid subGroup, Guid setting, int attrs);
		void PowerWriteACDefaultIndex(Guid scheme, Guid subGroup, Guid setting, int index);
		void PowerWriteDCDefaultIndex(Guid scheme, Guid subGroup, Guid setting, int index);
		void PowerWriteValueIncrement(Guid subGroup, Guid setting, int inc);
		void PowerWriteValueMin(Guid subGroup, Guid setting, int min);
		void PowerWriteValueMax(Guid subGroup, Guid setting, uint max);
		void PowerWriteValueUnitsSpecifier(Guid subGroup, Guid setting, string units);
		void PowerCreatePossibleSetting(int index, Guid subGroup, Guid setting);
		void PowerWritePossibleFriendlyName(int index, Guid subGroup, Guid setting, string name);
		void PowerWritePossibleValue(int index, Guid subGroup, Guid setting);
	}
}
