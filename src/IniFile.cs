using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace JaltaVan
{
    /// <summary>
    /// Fichier .ini d'une catégorie : lu en entier à la construction (un fichier absent se lit
    /// vide), réécrit en entier par Save(). Lu et écrit en UTF-8.
    /// </summary>
    public class IniFile
    {
        private readonly string _chemin;
        private readonly Dictionary<string, Dictionary<string, string>> _sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public IniFile(string chemin)
        {
            _chemin = chemin;
            if (!File.Exists(chemin)) return;
            Dictionary<string, string> section = null;
            foreach (string ligne in File.ReadAllLines(chemin, Encoding.UTF8))
            {
                string ligneNette = ligne.Trim();
                int egal = ligne.IndexOf('=');
                if (ligneNette.StartsWith("[") && ligneNette.EndsWith("]"))
                    section = Section(ligneNette.Substring(1, ligneNette.Length - 2));
                else if (section != null && egal > 0)
                    // Coupe au premier '=' : la valeur garde ses '=', '\' et tabulations
                    section[ligne.Substring(0, egal).Trim()] = ligne.Substring(egal + 1);
            }
        }

        private Dictionary<string, string> Section(string nom)
        {
            if (!_sections.TryGetValue(nom, out var section))
                _sections[nom] = section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            return section;
        }

        /// <summary>
        /// "" quand la section ou la clé manque.
        /// </summary>
        public string GetValue(string section, string cle)
        {
            return _sections.TryGetValue(section, out var s) && s.TryGetValue(cle, out var valeur) ? valeur : "";
        }

        public void SetValue(string section, string cle, string valeur)
        {
            Section(section)[cle] = valeur;
        }

        /// <summary>
        /// Les noms des clés de la section, vide si elle manque.
        /// </summary>
        public ICollection<string> GetSection(string section)
        {
            return _sections.TryGetValue(section, out var s) ? s.Keys : (ICollection<string>)new string[0];
        }

        public Dictionary<string, Dictionary<string, string>> GetSections()
        {
            return _sections;
        }

        /// <summary>
        /// Écrit tout le fichier, même vide.
        /// </summary>
        public void Save()
        {
            StringBuilder texte = new StringBuilder();
            foreach (var section in _sections)
            {
                texte.AppendLine("[" + section.Key + "]");
                foreach (var cle in section.Value)
                    texte.AppendLine(cle.Key + "=" + cle.Value);
            }
            File.WriteAllText(_chemin, texte.ToString(), Encoding.UTF8);
        }
    }
}
