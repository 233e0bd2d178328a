using System;

/// <summary>
/// One seasonal term as built by GetSolarTerm(year, month): its name and computed date and time.
/// </summary>
public class SolarTerm
{
    /// <summary>
    /// 时间
    /// </summary>
    public DateTime SolarTermDateTime { get; set; }

    /// <summary>
    /// 节气名称
    /// </summary>
    public string Name { get; set; }
}
