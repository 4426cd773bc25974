/*
 * Checks two things. A NamedDataGridView's LanguageCode is empty until a content project is set
 * up, then en-US, and empty again after a null setup. NamedDateTime keeps DateTime.MinValue as
 * given.
 */
using System;
using ServiceConfig.View;
using Xunit;

namespace ServiceConfig.Tests
{
	public class ControlTests
	{
		[Fact]
		public void TableWithoutLanguagesHasNoLanguageCode()
		{
			NamedDataGridView table = new NamedDataGridView();
			Assert.Equal("", table.LanguageCode);
			Assert.Null(table.Locale);

			table.SetupProject(TestProjects.WithContent());
			Assert.Equal("en-US", table.LanguageCode);

			table.SetupProject(null);
			Assert.Equal("", table.LanguageCode);
		}

		[Fact]
		public void DateTimeHoldsAnUnsetDate()
		{
			NamedDateTime box = new NamedDateTime();

			box.DateAndTime = DateTime.MinValue;

			Assert.Equal(DateTime.MinValue, box.DateAndTime);
		}
	}
}
