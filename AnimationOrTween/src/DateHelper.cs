/*
 * Static calendar helpers: days in a month, the Monday-to-Sunday span of a numbered week, week
 * counts and week numbers within a year, and a Monday-first weekday number.
 */
using UnityEngine;
using System;
public class DateHelper : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Counts the days from the first of the month to the first of the next, rolling December into
    /// January of the following year; February in a leap year gives 29.
    /// </summary>
    public static int HowMonthDay(int y, int m) 
    {

        int nm;
        int ny;
        if (m < 12)
        {
            nm = m + 1;
            ny = y;
        }
        else 
        {
            nm = 1;
            ny = y + 1;
        }
        DateTime start = Convert.ToDateTime(y + "-" + m + "-" + 1);
        DateTime end = Convert.ToDateTime(ny + "-" + nm + "-" + 1); 

        return (end - start).Days;
    }
	
	public static void GetWeek(int nYear,int nNumWeek,out DateTime dtWeekStart,out DateTime dtWeekeEnd)
	{
		DateTime d = new DateTime(nYear, 1, 1);
		d += new TimeSpan((nNumWeek - 1) * 7, 0, 0, 0);
		// Subtracting the Monday-first weekday (Sunday 7) and adding one lands on Monday. If
		// January 1 is a Wednesday (3), week 1 runs from two days before it to four days after it.
		dtWeekStart = d.AddDays(-DateOfWeek(d) + 1);
		dtWeekeEnd = d.AddDays(6 - DateOfWeek(d) + 1);
	}
	/// <summary>
	/// 得到某年(周)
	/// </summary>
	public static int GetYearWeekCount(int year)   
	{ 
		System.DateTime d = System.DateTime.Parse(year.ToString()+"-01-01");
		int weeknow = Convert.ToInt32(d.DayOfWeek);
		//判断如果这一年的第一天是周一，则加上以前几年零星的天数，就是今年的总天数了
		//比如2004年的总天数是366天，这一年的周数是52周多两天    
		if(weeknow==1) 
		{   
			int daysInYear =   d.AddYears(1).AddDays(-1).DayOfYear;               
			// With January 1 a Monday in a 365-day year, 365 / 7 + 1 gives 53.
			return daysInYear/7+1; 
		}
		else   
		{    
			//如果这一年的第一天不是周一，则不到周日就到年底了，总周数就要加1：

			int daysInYear = d.AddYears(1).AddDays(-1).DayOfYear;   
			// The days before January 1 in its week are added, so a last week is counted only
			// when days are left over: 365 days from a Tuesday give 53.
			return (daysInYear + DateOfWeek(d) - 1 + 6)/7;        
		}  
	}
	
	/// <summary>
	/// 获取周数
	/// </summary>
	public static int WeekOfYear(DateTime curDay)
	{
		//得到今年的第一天是周几         
		int weeknow = Convert.ToInt32(Convert.ToDateTime(curDay.Year.ToString()+"- 1-1 ").DayOfWeek);
		//今天是第几天         
		int day = curDay.DayOfYear;
		//这一周还剩余几天         
		int lastday=day -( 7- weeknow);
		//如果未过完,最小为1         
		if(lastday<=0)    
			return 1;
		//过了第一周剩余的天数可以完整的分为星期         
		int weeklastday = lastday / 7;
		// Example: January 1 a Tuesday (2) and day 10 give lastday 5, which rounds up to one full
		// week, so the result is week 2.
		if (lastday % 7 != 0)   
			weeklastday++;
		//剩余的周数加１，因为我们还减掉了第一周         
		return weeklastday + 1;
	} 
	
	
	/// <summary>
	/// 今天是周几
	/// </summary>
	public static int DateOfWeek(DateTime curDay)
	{
		switch(curDay.DayOfWeek)
		{
		// Maps .NET's Sunday-first numbering to Monday 1 through Sunday 7.
		case DayOfWeek.Sunday: return 7;
		case DayOfWeek.Monday: return 1;
		case DayOfWeek.Tuesday: return 2;
		case DayOfWeek.Wednesday: return 3;
		case DayOfWeek.Thursday: return 4;
		case DayOfWeek.Friday: return 5;
		case DayOfWeek.Saturday: return 6;
		}
		return 0;
	  }
}
