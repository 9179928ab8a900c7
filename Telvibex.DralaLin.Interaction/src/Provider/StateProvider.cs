/*
 * Holds the in-memory session state: the current project with its variant list, plus a flat list
 * of results tagged with a variant name. A result is identified by variant name plus its Name.
 * InsertResult rejects duplicates, and InsertOrUpdateResult replaces in place. Varianten reads
 * through to whichever project is current, so replacing Project or calling SetProject changes it.
 */
using System.Collections.Generic;
using System.Linq;
using Telvibex.Common;
using Telvibex.DralaLin.Domain;

namespace Telvibex.DralaLin.Interaction.Provider
{
	public class StateProvider
	{
		private DralaLinProject _project;
		/// <summary>
		/// A list of pairs rather than a dictionary, so one variant name can carry many results.
		/// </summary>
		private List<KeyValuePairExt<string, Result>> _variantResults = new List<KeyValuePairExt<string, Result>>();

		public StateProvider()
		{
			_project = new DralaLinProject();
			// Created and Updated get the same timestamp.
			_project.Created = _project.Updated = System.DateTime.Now;
		}

		public DralaLinProject Project
		{
			get => _project;
			set { _project = value; }
		}
		public List<Variante> Varianten
		{
			get => _project.Varianten;
			private set => _project.Varianten = value;
		}

		public List<KeyValuePairExt<string, Result>> VariantResults
		{
			get => _variantResults;
			set => _variantResults = value;
		}

		public void AddVariantToProject(Variante variante)
		{
			_project.Varianten.Add(variante);
		}

		public void DeleteVariante(Variante variante)
		{
			// The name match ignores case, but removal then uses the given instance itself.
			var result = _project.Varianten.Find(m => m.Name.ToLower() == variante.Name.ToLower());
			if (result != null)
			{
				_project.Varianten.Remove(variante);
			}
		}


		public List<Result> GetAllResults(string variantName)
		{
			var result = _variantResults.Where(m => m.Key == variantName).Select(x => x.Value).ToList();
			return result;
		}

		public List<Result> GetAllResultsWithValues(string variantName)
		{
 
			// Keeps only non-null results with at least one of ValueVon or ValueBis set.
			var result = _variantResults.Where(m => m.Key == variantName && m.Value != null && (m.Value.ValueBis != null  || m.Value.ValueVon != null)).Select(x => x.Value).ToList();
 
			return result;
		}

		public Result GetResult(string variantName, string nameOfResult)
		{
			// SingleOrDefault throws if two entries match. InsertResult's duplicate check keeps
			// the variant and name pair unique. Returns null when there is no match.
			return _variantResults.SingleOrDefault(m => m.Key == variantName && m.Value != null && m.Value.Name == nameOfResult)?.Value;
		}

		public Variante GetVarianteById(long varianteId)
		{
			return _project.Varianten.SingleOrDefault(m => m.Id == varianteId);
		}

		public void InsertOrUpdateResult(string variantName, Result result)
		{
			var existing = _variantResults.SingleOrDefault(m => m.Key == variantName && m.Value != null && m.Value.Name == result.Name);
			if (existing != null)
			{   
				//update
				existing.Value = result;
			}
			else
			{
				//insert
				InsertResult(variantName, result.Name, result);
			}
		}

		/// <summary>
		/// Throws rather than adding a second entry for the same variant and result name, which
		/// would make later SingleOrDefault lookups throw.
		/// </summary>
		public void InsertResult(string variantName, string nameOfResult, Result result)
		{
			var existing = _variantResults.SingleOrDefault(m => m.Key == variantName && m.Value != null && m.Value.Name == nameOfResult);
			if (existing != null)
			{
				throw new System.Exception("Result-Eintrag existiert bereits!");
			}
			_variantResults.Add(new KeyValuePairExt<string, Result>(variantName, result));
		}

		public long MaxIdOfAllVariants()
		{
			// Returns 0 for an empty list, so Max+1 yields 1. With ids {3, 7} it returns 7.
			if (!_project.Varianten.Any())
				return 0;
			return _project.Varianten.Max(x => x.Id);
		}
		
		public void SetProject(DralaLinProject project)
		{
			_project = project;
		}

		public void UpdateResult(string variantName, string nameOfResult, Result result)
		{
			// When nothing matches, nothing changes and no error is raised.
			var existing = _variantResults.SingleOrDefault(m => m.Key == variantName && m.Value != null && m.Value.Name == nameOfResult);
			if (existing != null)
			{
				existing.Value = result;
			}
		}

		public void ReOrganizeVariantIDs()
		{
			long counter=1;
			// Renumbers in list order from 1. Ids 5, 2, 9 become 1, 2, 3. Results are keyed by
			// name, so they are unaffected.
			_project.Varianten.ForEach(m => m.Id = counter++);
		}
	}
}
