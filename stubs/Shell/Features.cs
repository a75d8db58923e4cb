// Stand-in for the maker's IDE shell framework (Devart.Shell): the edition features that the
// product installs at start and that every part reads through ServiceManager.Features.
using System;
using System.Collections.Generic;

namespace Devart.Shell
{
	/// <summary>Collection where the product installs the features of its edition.</summary>
	public interface IFeaturesContainer
	{
		void AddFeature(string name);
	}

	/// <summary>Answers whether a feature is installed.</summary>
	public interface IFeatureService
	{
		bool IsAvailable(string name);
	}

	/// <summary>A feature as the IoC container knows it.</summary>
	public interface IFeature
	{
		string Name { get; }
	}

	internal sealed class FeaturesContainer : IFeaturesContainer, IFeatureService
	{
		private readonly HashSet<string> features = new HashSet<string>(StringComparer.Ordinal);

		internal IEnumerable<string> Names
		{
			get { return features; }
		}

		public void AddFeature(string name)
		{
			features.Add(name);
		}

		public bool IsAvailable(string name)
		{
			return name != null && features.Contains(name);
		}
	}
}
