using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using DesignHost;
using ObroVik.Design;
using ObroVik.VSTO;
using Xunit;

/// <summary>
/// ADXRibbonComponentDesigner on the example's design surface: ribbon components dropped as from
/// the toolbox on an add-in module, or on another root.
/// </summary>
public class RibbonDesignerTests
{
	[Designer(typeof(AddinModuleDesigner), typeof(IRootDesigner))]
	public class OtherRoot : Component
	{
	}

	[Fact]
	public void ATabDroppedOnAnAddinModuleIsCaptionedWithItsSiteName()
	{
		IDesignerHost host = Program.Load(typeof(MyAddinModule));
		ADXRibbonTab tab = (ADXRibbonTab)Program.Drop(host, typeof(ADXRibbonTab));
		Assert.IsType<ADXRibbonComponentDesigner>(host.GetDesigner(tab));
		Assert.Equal("adxRibbonTab1", tab.AsRibbon.Caption);
	}

	[Fact]
	public void AnAdditionalModuleTakesRibbonComponentsToo()
	{
		IDesignerHost host = Program.Load(typeof(ADXAddinAdditionalModule));
		Assert.Equal("adxRibbonGroup1", ((ADXRibbonGroup)Program.Drop(host, typeof(ADXRibbonGroup))).AsRibbon.Caption);
	}

	[Fact]
	public void ATabCarriesItsGroupsAlong()
	{
		IDesignerHost host = Program.Load(typeof(MyAddinModule));
		ADXRibbonTab tab = (ADXRibbonTab)Program.Drop(host, typeof(ADXRibbonTab));
		ADXRibbonGroup group = (ADXRibbonGroup)Program.Drop(host, typeof(ADXRibbonGroup));
		tab.Controls.Add(group);
		Assert.Equal(new object[] { group }, ((ComponentDesigner)host.GetDesigner(tab)).AssociatedComponents);
	}

	[Fact]
	public void AnotherRootRefusesRibbonComponents()
	{
		IDesignerHost host = Program.Load(typeof(OtherRoot));
		Exception e = Assert.Throws<Exception>(delegate { Program.Drop(host, typeof(ADXRibbonTab)); });
		Assert.Equal("It isn't possible to place the ADXRibbonTab component here!", e.Message);
	}
}
