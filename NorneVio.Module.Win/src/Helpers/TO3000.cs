/*
 * Plain data holders for a currency-and-unit setting and for imported unit, tax and service
 * records; they carry values only and have no behaviour.
 */
using NorneVio.Module.BusinessObjects.Spr;
using System;

namespace NorneVio.Module.Win.Helpers
{
  public class TO3000Setting
  {
    public string CurrencyId { get; set; }
    public string UnitId { get; set; }
  }

  public class ImportUnitTO3000
  {
    /// <summary>
    /// Each import record's Id is a nullable Guid, so a record can exist without one; the string
    /// identifier is a separate field.
    /// </summary>
    public Guid? Id { get; set; }
    public string UnitId { get; set; }
    public string Name { get; set; }
  }

  public class ImportTaxTO3000
  {
    public Guid? Id { get; set; }
    public string TaxId { get; set; }
    public string Name { get; set; }
    public decimal Value { get; set; }
  }

  public class ImportServiceTO3000
  {
    public Guid? Id { get; set; }
    public string ServiceId { get; set; }
    public string Name { get; set; }
    public string ParentId { get; set; }
    public string ParentName { get; set; }
    public WorkingType WorkType { get; set; }
    public LanguageCombination LanguageCombination { get; set; }
  }
}
