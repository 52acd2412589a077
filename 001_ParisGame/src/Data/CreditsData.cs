/*
 * Holds the fixed data for a credits listing: each CreditInfo pairs one or more category lines
 * with a list of names and a flag that marks the start of a section. The static TEAM array lists
 * those entries in order, grouped by #region blocks. Category text comes either from literal
 * strings or from LocID keys. For a LocID key, the constructor turns it into text through
 * GetString while the entry is being built, so those lookups run when TEAM is initialized.
 * CreditInfoLegal reuses the CreditInfo shape with an empty category and null names, and keeps its
 * own text in Legal. The types only store values; apart from resolving LocID keys, they hold no
 * logic.
 */
using NLog;
using Paris.Engine;
using Paris.Engine.Localisation;

namespace Paris.Game.Data
{
    /// <summary>
    /// Has no instance members. Everything in it is reached through the nested types or the static
    /// TEAM array, so nothing needs to construct a CreditsData.
    /// </summary>
    public class CreditsData
    {
        /// <summary>
        /// A CreditInfo variant whose content is a set of lines in Legal rather than category and
        /// name pairs. Because it derives from CreditInfo, it can sit in an array typed
        /// CreditInfo[] alongside ordinary entries. Code that holds it through a CreditInfo
        /// reference can reach Legal only after a type test or cast, since the base type has no
        /// such member.
        /// </summary>
        public class CreditInfoLegal : CreditInfo
        {
            /// <summary>
            /// The first argument is typed string[], so overload resolution picks the string[]
            /// constructor, not the LocID[] one, and no GetString lookup happens. The result is an
            /// empty Category, Names set to null and SectionStart false. Any code that treats this
            /// object as a plain CreditInfo therefore sees no category lines and no names.
            /// </summary>
            public CreditInfoLegal(string[] legalLine) : base(new string[] { }, null)
            {
                // Stores the caller's array reference as given, with no null check and no copy, so
                // later changes to that array show through Legal.
                Legal = legalLine;
            }

            /// <summary>
            /// Has a public setter, so Legal can be replaced after construction. Category, by
            /// contrast, is read-only once the constructor has run.
            /// </summary>
            public string[] Legal { get; set; }
        }

        /// <summary>
        /// One block of the credits. Category holds the heading lines, which can be more than one,
        /// as in entries whose title continues on a second string. Names holds the people or groups
        /// listed under it, and SectionStart carries the section flag. There are two constructors:
        /// the LocID[] one resolves localisation keys into strings once, when the entry is built;
        /// the string[] one keeps the given array as is.
        /// </summary>
        public class CreditInfo
        {
            /// <summary>
            /// A public, mutable field holding whatever array the constructor received. It can be
            /// null, because several TEAM entries and CreditInfoLegal pass null, or an empty array,
            /// as many heading entries do. Anything reading Names must handle both cases before
            /// indexing or counting. The same name can appear in more than one entry, since TEAM
            /// lists some people under several roles.
            /// </summary>
            public string[] Names;
            /// <summary>
            /// Set independently of Names, so an empty Names does not imply a section start. TEAM
            /// has empty-name entries with SectionStart false, such as the "CREATIVE" and
            /// "ADMINISTRATIVE" groupings. It also has a true entry that still carries a name, the
            /// "LOCALIZATION QA" entry.
            /// </summary>
            public bool SectionStart;
            /// <summary>
            /// Backing array for Category. Both constructors assign it, so its final content always
            /// comes from the constructor arguments.
            /// </summary>
            private string[] _categoryName = new string[] { };

            /// <summary>
            /// Builds the category from localisation keys. It reads categoryName.Length before
            /// assigning anything, so a null array throws a NullReferenceException and no object is
            /// produced. An empty LocID array yields an empty Category. sectionStart defaults to
            /// false when omitted, which is how most TEAM entries are built.
            /// </summary>
            public CreditInfo(LocID[] categoryName, string[] names, bool sectionStart = false)
            {
                // Allocates a new array of matching length rather than keeping the LocID array,
                // because each slot must hold a string, not a key. A single-key entry, such as the
                // one passed "creditsCategoryPublishedBy", gets a one-element array.
                _categoryName = new string[categoryName.Length];
                // Walks the keys in order, so the category lines keep the order in which the keys
                // were given. For example, with two keys, index 0 receives the first key's text
                // and index 1 the second's. With zero keys the loop body never runs and the empty
                // array stays.
                for (int i = 0; i < _categoryName.Length; i += 1)
                {
                    // GetString runs here once per key, and its returned string is stored.
                    // Category keeps exactly what these calls returned at construction time; later
                    // reads of Category do not call GetString again. For TEAM entries this happens
                    // during the static initialization of CreditsData.
                    _categoryName[i] = categoryName[i].GetString();
                }
                // Keeps the caller's names array reference unchanged; null is accepted and passed
                // through to the public field.
                Names = names;
                // Stores the flag given, or false when the caller omitted the optional argument.
                SectionStart = sectionStart;
            }

            /// <summary>
            /// Takes category lines that need no lookup and stores the given array reference
            /// directly, without a copy or a null check. A null categoryName would therefore make
            /// Category null rather than empty. The optional sectionStart works the same way as in
            /// the LocID overload.
            /// </summary>
            public CreditInfo(string[] categoryName, string[] names, bool sectionStart = false)
            {
                // Keeps the caller's array itself, so the entry and whoever built the array share
                // it. In TEAM each array is created inline, so only the entry holds it.
                _categoryName = categoryName;
                // Same handling as the LocID overload: the reference is stored as given, and null
                // is allowed.
                Names = names;
                // False unless the caller passes true, matching the default of the other
                // constructor.
                SectionStart = sectionStart;
            }

            /// <summary>
            /// Has no setter, so the array reference cannot be replaced after construction. The
            /// getter hands out that same array on every read, though, so its elements can still be
            /// overwritten by whoever holds it. For LocID-built entries the elements are the
            /// strings captured at construction, not the keys.
            /// </summary>
            public string[] Category => _categoryName;
        }

        /// <summary>
        /// The full credits sequence, in array order, built once when the runtime initializes
        /// CreditsData, no later than the first read of TEAM. That is also when every LocID entry
        /// calls GetString. readonly only fixes the field; the array elements and each entry's
        /// public Names remain writable. Most regions end with the entry followed by a comma before
        /// the next region, but several regions instead have the comma written just after
        /// #endregion. When moving or adding entries at a region boundary, keep exactly one comma
        /// between neighbouring elements, or the initializer will not compile.
        /// </summary>
        public static readonly CreditInfo[] TEAM = new CreditInfo[]
        {
            new CreditInfo(new string[]
            {
                "Marvel Cosmic Invasion"
            },
            new string[]
            {
            }, true),

            new CreditInfo(new LocID[]
            {
                new LocID("creditsCategoryPublishedBy")
            },
            new string[]
            {
                "Galvefen"
            }, false),

            new CreditInfo(new LocID[]
            {
                new LocID("creditsCategoryDevelopedBy")
            },
            new string[]
            {
                "Brightquill Studio"
            }, false),

            #region DEVELOPPEMENT
            new CreditInfo(new string[]
            {
                "Developed by Brightquill Studio"
            },
            new string[]
            {
            }, true),

            new CreditInfo(new string[]
            {
                "Technical Director"
            },
            new string[]
            {
                "Luc-Antoine Desrosiers"
            }),

            new CreditInfo(new string[]
            {
                "Co-Founder"
            },
            new string[]
            {
                "Mathis Ouellon"
            }),

            new CreditInfo(new string[]
            {
                "Game Director"
            },
            new string[]
            {
                "Olivier Brissette"
            }),

            new CreditInfo(new string[]
            {
                "Producer"
            },
            new string[]
            {
                "Samuel Thibodeau"
            }),

            new CreditInfo(new string[]
            {
                "Art Director"
            },
            new string[]
            {
                "Evan R. Castell"
            }),

            new CreditInfo(new string[]
            {
                "Audio Lead"
            },
            new string[]
            {
                "Dom Corriveau"
            }),

            new CreditInfo(new string[]
            {
                "Narrative Designer"
            },
            new string[]
            {
                "Gaétan Morvel"
            }),

            new CreditInfo(new string[]
            {
                "Level Designer"
            },
            new string[]
            {
                "Xavier Duplessis"
            }),

            new CreditInfo(new string[]
            {
                "Programmers"
            },
            new string[]
            {
                "Marcus Whitfield",
                "Bastien Korwin",
                "Solène Vachon-Price"
            }),

            new CreditInfo(new string[]
            {
                "Additional Programming"
            },
            new string[]
            {
                "Étienne Rivard",
                "Philip T. Ashdown",
                "Hugo Valmont",
                "Antoine Lebrun"
            }),

            new CreditInfo(new string[]
            {
                "Lead Animator"
            },
            new string[]
            {
                "Julien Fauvel"
            }),

            new CreditInfo(new string[]
            {
                "Animators"
            },
            new string[]
            {
                "Pavel Orlenko",
                "Lena \"InkSketcher\" Kessler",
                "Odette Wexley",
                "Rhys Pembrook",
                "Colin Harwick",
                "Diego Ferraz (dinodraws)",
                "pixelfennec",
                "Tiago Moreno"
            }),

            new CreditInfo(new string[]
            {
                "2D Generalist"
            },
            new string[]
            {
                "Mélanie Gauvreau"
            }),

            new CreditInfo(new string[]
            {
                "Background Artists"
            },
            new string[]
            {
                "Dmitri Volostenko",
                "Max \"Biscuit\" Lindqvist",
                "Hazel Thornbury"
            }),

            new CreditInfo(new string[]
            {
                "Additional Background Art"
            },
            new string[]
            {
                "Boris Tarkanov"
            }),

            new CreditInfo(new string[]
            {
                "Illustrator"
            },
            new string[]
            {
                "Ulrich Mendel"
            }),

            new CreditInfo(new string[]
            {
                "Marketing Director"
            },
            new string[]
            {
                "Yves Beaumarais"
            }),

            new CreditInfo(new string[]
            {
                "Community Manager"
            },
            new string[]
            {
                "Talia Oren"
            }),

            new CreditInfo(new string[]
            {
                "Administrative Assistant"
            },
            new string[]
            {
                "Claudie-Anne Pelletier"
            }),

            new CreditInfo(new string[]
            {
                "Production Babies"
            },
            new string[]
            {
                "Rose-Aimée Brissette",
                "Capucine Beaumarais",
                "Félix Corriveau",
                "Émile Desrosiers Lamarre"
            }),

            new CreditInfo(new LocID[]
            {
                new LocID("creditsCategorySpecialThanks")
            },
            new string[]
            {
                "Owen Park"
            }),
            #endregion

            #region PUBLISHER
            new CreditInfo(new string[]
            {
                "Published by GALVEFEN"
            },
            new string[]
            {
            }, true),

            new CreditInfo(new string[]
            {
                "CEO"
            },
            new string[]
            {
                "Armand Verlaque"
            }),

            new CreditInfo(new string[]
            {
                "Executive Assistant"
            },
            new string[]
            {
                "Maxime Darrieux"
            }),

            new CreditInfo(new string[]
            {
                "COO"
            },
            new string[]
            {
                "Bertrand Sauvat"
            }),

            new CreditInfo(new string[]
            {
                "Head of Production"
            },
            new string[]
            {
                "Lionel Marchetti"
            }),

            new CreditInfo(new string[]
            {
                "Senior Producer"
            },
            new string[]
            {
                "Gilles Fontenay-Rahal"
            }),

            new CreditInfo(new string[]
            {
                "Assisting Lead Producer"
            },
            new string[]
            {
                "Aurélie Vasseur-Blin"
            }),

            new CreditInfo(new string[]
            {
                "Assisting Producers"
            },
            new string[]
            {
                "Clémence Joubard",
                "Romain Pellerin",
                "Damien Rocaille",
                "Kenzo Abitbol",
                "Inès Garnier",
                "Maëlle Corbin-Rivet"
            }),

            new CreditInfo(new string[]
            {
                "Localisation Manager"
            },
            new string[]
            {
                "Aymeric Dubreuil"
            }),

            new CreditInfo(new string[]
            {
                "COO"
            },
            new string[]
            {
                "Cédric Mauvoisin"
            }),

            new CreditInfo(new string[]
            {
                "Head of Content"
            },
            new string[]
            {
                "Loïc Brennan"
            }),

            new CreditInfo(new string[]
            {
                "Line Designer"
            },
            new string[]
            {
                "Nassim Belkadi"
            }),

            new CreditInfo(new string[]
            {
                "Assisting Line Designer"
            },
            new string[]
            {
                "Mathéo Lanvin",
                "Timothée Carvalho"
            }),

            new CreditInfo(new string[]
            {
                "UX Researcher"
            },
            new string[]
            {
                "Chloé Marland"
            }),

            new CreditInfo(new string[]
            {
                "UI/UX Designer Consultant"
            },
            new string[]
            {
                "Elsa Benhamou"
            }),

            new CreditInfo(new string[]
            {
                "Head of Quality-Assurance"
            },
            new string[]
            {
                "Marc-Henri Rouvière"

            }),

            new CreditInfo(new string[]
            {
                "QA Lead"
            },
            new string[]
            {
                "Nadia Ferrand"
            }),

            new CreditInfo(new string[]
            {
                "Assisting QA Lead"
            },
            new string[]
            {
                "Yannis Kerhervé"
            }),

            new CreditInfo(new string[]
            {
                "QA Leads Support"
            },
            new string[]
            {
                "Basile Verlaque",
                "Océane Dufresne"
            }),

            new CreditInfo(new string[]
            {
                "Core Analyst"
            },
            new string[]
            {
                "Kylian Desmet"
            }),

            new CreditInfo(new string[]
            {
                "Additional Analysts"
            },
            new string[]
            {
                "Noah Perrault",
                "Oscar Lemaire"
            }),

            new CreditInfo(new string[]
            {
                "QA Support"
            },
            new string[]
            {
                "Gaspard Lhuillier",
                "Anatole Petrescu",
                "Noémie Vasquel-Ardent",
                "Florent Magnier",
                "Ludovic Carrel",
                "Rayan Kostakis",
                "Amandine Roussel",
                "Tristan Bodet",
                "Lila Montreuil",
                "Elodie Sarrazin",
                "Oksana Hrytsenko",
                "Sam Poirel",
                "Karim Mansouri",
                "Yacine Bouzid",
                "Timothée Carvalho",
                "Killian Teixeira"
                
            }),

            new CreditInfo(new string[]
            {
                "Release Manager"
            },
            new string[]
            {
                "Hadrien Wozniak"
            }),

            new CreditInfo(new string[]
            {
                "Player Support Manager"
            },
            new string[]
            {
                "Curtis Holloway"
            }),

            new CreditInfo(new string[]
            {
                "Head of Creative Agency"
            },
            new string[]
            {
                "Laurent Aubriot"
            }),

            new CreditInfo(new string[]
            {
                "360 Graphic Designers"
            },
            new string[]
            {
                "Nico Papadakis",
                "Matías Echeverría"
            }),

            new CreditInfo(new string[]
            {
                "Junior Graphic Designer"
            },
            new string[]
            {
                "Erwan Quéméner"
            }),

            new CreditInfo(new string[]
            {
                "Head of Marketing"
            },
            new string[]
            {
                "Gérald Moulinier",
                "Fabrice Da Costa"
            }),

            new CreditInfo(new string[]
            {
                "Senior Brand Manager"
            },
            new string[]
            {
                "Jérôme Lavallée"
            }),

            new CreditInfo(new string[]
            {
                "Assisting Brand Managers"
            },
            new string[]
            {
                "Soyeon Bae",
                "Elie Halimi",
                "Gautier Vandamme"
            }),

            new CreditInfo(new string[]
            {
                "Digital Marketing Manager"
            },
            new string[]
            {
                "Sonia Petrossian"
            }),

            new CreditInfo(new string[]
            {
                "Communication Manager Senior"
            },
            new string[]
            {
                "Mael Guérin"
            }),

            new CreditInfo(new string[]
            {
                "Influencer Specialist"
            },
            new string[]
            {
                "Jordy Mbala"
            }),

            new CreditInfo(new string[]
            {
                "Store Manager"
            },
            new string[]
            {
                "Apolline Berthier"
            }),

            new CreditInfo(new string[]
            {
                "Store Manager Junior"
            },
            new string[]
            {
                "Benjamin Lacaze"
            }),

            new CreditInfo(new string[]
            {
                "Store Manager Assistant"
            },
            new string[]
            {
                "Pauline Perrin"
            }),

            new CreditInfo(new string[]
            {
                "Social Media Managers"
            },
            new string[]
            {
                "Coralie Vidal",
                "Steven Nguyen Tri"
            }),

            new CreditInfo(new string[]
            {
                "Community Manager"
            },
            new string[]
            {
                "Agathe Lemonnier"
            }),

            new CreditInfo(new string[]
            {
                "Head of Finance"
            },
            new string[]
            {
                "Vianney Colas"
            }),

            new CreditInfo(new string[]
            {
                "Office Manager"
            },
            new string[]
            {
                "Sandrine Attali"
            }),

            new CreditInfo(new string[]
            {
                "Business Development"
            },
            new string[]
            {
                "Hector Baumgart"
            }),

            new CreditInfo(new string[]
            {
                "Administrative Assistant"
            },
            new string[]
            {
                "Grace Adjoa Mensah"
            }),
            #endregion

            #region MARVEL
            new CreditInfo(new string[]
            {
                "MARVEL Games"
            },
            new string[]
            {
            }, true),

            new CreditInfo(new string[]
            {
                "LEADS"
            },
            new string[]
            {
            }, true),
            new CreditInfo(new string[]
            {
                "HEAD OF MARVEL GAMES"
            },
            new string[]
            {
                "Orhan Kaleli"
            }),

            new CreditInfo(new string[]
            {
                "VICE PRESIDENT, PRODUCT & CREATIVE"
            },
            new string[]
            {
                "Rick Alvarado"
            }),

            new CreditInfo(new string[]
            {
                "VICE PRESIDENT, CREATIVE DIRECTOR"
            },
            new string[]
            {
                "Greg Hollister"
            }),

            new CreditInfo(new string[]
            {
                "PRODUCT DEVELOPMENT"
            },
            new string[]
            {
            }, true),

            new CreditInfo(new string[]
            {
                "EXECUTIVE DIRECTOR, PRODUCT & CREATIVE"
            },
            new string[]
            {
                "Ken Lau"
            }),

            new CreditInfo(new string[]
            {
                "EXECUTIVE PRODUCER"
            },
            new string[]
            {
                "Andy Seo", "Vince Carbone"
            }),

            new CreditInfo(new string[]
            {
                "PRODUCT DEVELOPMENT DIRECTOR"
            },
            new string[]
            {
                "Laurel Whitaker"
            }),

            new CreditInfo(new string[]
            {
                "SENIOR PRODUCT DEVELOPMENT MANAGER", "PROJECT LEAD",
            },
            new string[]
            {
                "Derek Villanueva"
            }),

            new CreditInfo(new string[]
            {
                "SENIOR PRODUCT DEVELOPMENT MANAGER"
            },
            new string[]
            {
                "Wes Ling", "Dean Prescott",
            }),

            new CreditInfo(new string[]
            {
                "PRODUCT DEVELOPMENT MANAGER"
            },
            new string[]
            {
                "Megan Caldwell", "Nico Castellano",
            }),

            new CreditInfo(new string[]
            {
                "ASSOCIATE PRODUCT DEVELOPMENT MANAGER", "PROJECT LEAD",
            },
            new string[]
            {
                "Kyle Navarro",
            }),

            new CreditInfo(new string[]
            {
                "ASSOCIATE PRODUCT DEVELOPMENT MANAGER",
            },
            new string[]
            {
                "Derrick Hampton",
            }),

            new CreditInfo(new string[]
            {
                "CREATIVE"
            },
            new string[]
            {
            }),

            new CreditInfo(new string[]
            {
                "SENIOR ART DIRECTOR"
            },
            new string[]
            {
                "Vic DeMarco"
            }),

            new CreditInfo(new string[]
            {
                "ART DIRECTOR"
            },
            new string[]
            {
                "Rohan Kapadia",
            }),

            new CreditInfo(new string[]
            {
                "SENIOR MANAGER, CREATIVE DEVELOPMENT"
            },
            new string[]
            {
                "Mei Lin Chow"
            }),

            new CreditInfo(new string[]
            {
                "CREATIVE DEVELOPMENT MANAGER"
            },
            new string[]
            {
                "Skyler Ortega", "Roxy Delgado",
            }),

            new CreditInfo(new string[]
            {
                "BUSINESS DEVELOPMENT"
            },
            new string[]
            {
            }),


            new CreditInfo(new string[]
            {
                "DIRECTOR OF BUSINESS DEVELOPMENT"
            },
            new string[]
            {
                "Gregory Lombardi"
            }),

            new CreditInfo(new string[]
            {
                "SENIOR MANAGER, PORTFOLIO OPERATIONS",
                "& INTEGRATED PLANNING",
            },
            new string[]
            {
                "Brenda Salinas"
            }),

            new CreditInfo(new string[]
            {
                "COMMERCIALIZATION & DATA ANALYTICS MANAGER"
            },
            new string[]
            {
                "Howard Feldstein",
            }),

            new CreditInfo(new string[]
            {
                "ASSOCIATE MANAGER, INTEGRATED PLANNING"
            },
            new string[]
            {
                "Nadine Toussaint",
            }),

            new CreditInfo(new string[]
            {
                "ADMINISTRATIVE"
            },
            new string[]
            {
            }),

            new CreditInfo(new string[]
            {
                "INTEGRATED PLANNING COORDINATOR"
            },
            new string[]
            {
                "Brooke Ainsley"
            })
            #endregion

            #region DISNEY
            ,
            new CreditInfo(new string[]
            {
                "WALT DISNEY GAMES"
            },
            new string[]
            {
            }, true),

            new CreditInfo(new string[]
            {
                "SENIOR VICE PRESIDENT",
                "& HEAD OF DISNEY GAMES GROUP"
            },
            new string[]
            {
                "Kenji Ota"
            }),

            new CreditInfo(new string[]
            {
                "LEAD COUNSEL"
            },
            new string[]
            {
                "Stuart Feldman"
            }),

            new CreditInfo(new string[]
            {
                "SENIOR COUNSEL"
            },
            new string[]
            {
                "Carter Bellamy", "Robert Iacono"
            }),

            new CreditInfo(new string[]
            {
                "PARALEGAL SPECIALIST"
            },
            new string[]
            {
                "Grace Yuen", "Dana Nakagawa"
            }),

            new CreditInfo(new string[]
            {
                "VICE PRESIDENT, FINANCE"
            },
            new string[]
            {
                "Wade Pemberton"
            }),

            new CreditInfo(new string[]
            {
                "DIRECTOR, FINANCE & PLANNING"
            },
            new string[]
            {
                "Hana Yoo"
            }),

            new CreditInfo(new string[]
            {
                "DIRECTOR, COMMUNICATIONS"
            },
            new string[]
            {
                "Caroline Bertucci Lowry"
            }),

            new CreditInfo(new string[]
            {
                "SENIOR MANAGER, COMMUNICATIONS"
            },
            new string[]
            {
                "Doug Keegan"
            }),

            new CreditInfo(new string[]
            {
                "COMMUNICATIONS MANAGER"
            },
            new string[]
            {
                "Bryce Molina"
            }),

            new CreditInfo(new string[]
            {
                "SENIOR SPECIALIST, PUBLIC RELATIONS"
            },
            new string[]
            {
                "Karen Oh"
            }),

            new CreditInfo(new string[]
            {
                "PRESIDENT, MARVEL STUDIOS"
            },
            new string[]
            {
                "Conrad Halvorsen"
            }),

            new CreditInfo(new string[]
            {
                "CO-PRESIDENT, MARVEL STUDIOS"
            },
            new string[]
            {
                "Gerald DiNapoli"
            }),

            new CreditInfo(new string[]
            {
                "PRESIDENT, MARVEL COMICS & FRANCHISE"
            },
            new string[]
            {
                "Harold Finnegan"
            }),

            new CreditInfo(new string[]
            {
                "HEAD OF MARVEL FRANCHISE"
            },
            new string[]
            {
                "Joel Santangelo"
            }),

            new CreditInfo(new string[]
            {
                "VICE PRESIDENT,", "FRANCHISE PLANNING & OPERATIONS"
            },
            new string[]
            {
                "Grant Whitley"
            }),

            new CreditInfo(new string[]
            {
                "DIRECTOR, COMMUNICATIONS & PUBLICITY"
            },
            new string[]
            {
                "Calvin Hsieh"
            }),
            #endregion

            #region VOICES
            new CreditInfo(new string[]
            {
                "CAST"
            },
            new string[]
            {
            }, true),

            new CreditInfo(new string[]
            {
                "Beta Ray Bill, Venom"
            },
            new string[]
            {
                "Ronald Vickers"
            }),

            new CreditInfo(new string[]
            {
                "Captain America, Cosmic Ghost Rider, Silver Surfer"
            },
            new string[]
            {
                "Garrett Lyle"
            }),

            new CreditInfo(new string[]
            {
                "Black Panther, Galactus, Master Mold"
            },
            new string[]
            {
                "Terrence Baldwin"
            }),

            new CreditInfo(new string[]
            {
                "Iron-Man, Spider-Man, Beetle"
            },
            new string[]
            {
                "Tyler Brandt"
            }),

            new CreditInfo(new string[]
            {
                "Nova, Annihilus "
            },
            new string[]
            {
                "Caleb Ashford"
            }),

            new CreditInfo(new string[]
            {
                "Phoenix, Dark Phoenix, Hela"
            },
            new string[]
            {
                "Monica Reyes"
            }),

            new CreditInfo(new string[]
            {
                "Phyla-Vell, Queens of Annihilation,",
                "Boomer"
            },
            new string[]
            {
                "Siobhan Curran"
            }),

            new CreditInfo(new string[]
            {
                "Rocket Raccoon, MODOK, Sauron",
            },
            new string[]
            {
                "Graham Pelley"
            }),

            new CreditInfo(new string[]
            {
                "She-Hulk, Lady Hellbender, Sif"
            },
            new string[]
            {
                "Ilinca Moraru"
            }),

            new CreditInfo(new string[]
            {
                "Storm, Shuri"
            },
            new string[]
            {
                "Keisha Barrow-Grant"
            }),

            new CreditInfo(new string[]
            {
                "Wolverine"
            },
            new string[]
            {
                "Ned Hollis"
            }),

            new CreditInfo(new string[]
            {
                "Knull, Thanos, The Watcher"
            },
            new string[]
            {
                "Darnell B. Ridley "
            }),

            new CreditInfo(new string[]
            {

                "Forge, Kree Supreme Intelligence",
                "Professor Xavier, Taskmaster",
            },
            new string[]
            {
                "Alastair Pike"
            }),

            new CreditInfo(new string[]
            {
                "Ka-Zar, Klaw"
            },
            new string[]
            {
                "Rupert Rowntree"
            }),

            new CreditInfo(new string[]
            {
                "Worldmind"
            },
            new string[]
            {
                "Rupert Rowntree",
                "Siobhan Curran",
                "Alastair Pike"
            }),

            new CreditInfo(new string[]
            {
                "Announcer"
            },
            new string[]
            {
                "Samuel Thibodeau"
            })
            #endregion

            #region VOICE_RECORD
            ,
            new CreditInfo(new string[]
            {
                "Voice Production - Side LA"
            },
            new string[]
            {
            }, true),

            new CreditInfo(new string[]
            {
                "Head of Studio"
            },
            new string[]
            {
                "Gus Holbrook"
            }),

            new CreditInfo(new string[]
            {
                "Head of Production"
            },
            new string[]
            {
                "Adrián Salcedo"
            }),

            new CreditInfo(new string[]
            {
                "Production Manager"
            },
            new string[]
            {
                "Noa Herrera Solís"
            }),

            new CreditInfo(new string[]
            {
                "Production Assistant"
            },
            new string[]
            {
                "Kiara Whitlock"
            }),

            new CreditInfo(new string[]
            {
                "Voice Director"
            },
            new string[]
            {
                "Roberta Kane"
            }),

            new CreditInfo(new string[]
            {
                "Studio Administrator"
            },
            new string[]
            {
                "Gloria Pruitt"
            }),

            new CreditInfo(new string[]
            {
                "Senior Audio Engineer"
            },
            new string[]
            {
                "Ignacio Solís"
            }),

            new CreditInfo(new string[]
            {
                "Voice Recording Engineer"
            },
            new string[]
            {
                "Spencer Voss"
            }),

            new CreditInfo(new string[]
            {
                "Voice Production - Side Montreal"
            },
            new string[]
            {
            }, true),

            new CreditInfo(new string[]
            {
                "Senior Director of Music & Sound"
            },
            new string[]
            {
                "Mikaël Fortier"
            }),

            new CreditInfo(new string[]
            {
                "Creative Director of Music & Sound"
            },
            new string[]
            {
                "Louis-Philippe Garneau"
            }),

            new CreditInfo(new string[]
            {
                "Production Manager"
            },
            new string[]
            {
                "Rosalie Ashcroft"
            }),

            new CreditInfo(new string[]
            {
                "Studio Administrator"
            },
            new string[]
            {
                "Sky Ménard"
            }),

            new CreditInfo(new string[]
            {
                "Voice Director"
            },
            new string[]
            {
                "Gordon Blaine"
            }),

            new CreditInfo(new string[]
            {
                "Studio Partner"
            },
            new string[]
            {
                "Harborlight Sound House"
            }),

            new CreditInfo(new string[]
            {
                "Voice Production - Side London"
            },
            new string[]
            {
                
            }, true),

            new CreditInfo(new string[]
            {
                "Casting by"
            },
            new string[]
            {
                "Imogen Pryce"
            }),

            new CreditInfo(new string[]
            {
                "Production Managers"
            },
            new string[]
            {
                "Lucía Navarrete","Callum Pryde"
            }),

            new CreditInfo(new string[]
            {
                "Production Assistant"
            },
            new string[]
            {
                "Tess Rosenfeld"
            }),

            new CreditInfo(new string[]
            {
                "Voice Director"
            },
            new string[]
            {
                "Jo Lambert"
            }),

            new CreditInfo(new string[]
            {
                "Audio Engineer"
            },
            new string[]
            {
                "Joost Verhagen"
            }),

            new CreditInfo(new string[]
            {
                "Client Partnerships Manager"
            },
            new string[]
            {
                "Dominic Ashby"
            })
            #endregion

            #region POST_PROD
            ,
            new CreditInfo(new string[]
            {
                "Post-Production - Side"
            },
            new string[]
            {
            }, true),

            new CreditInfo(new string[]
            {
                "Head of Post Production"
            },
            new string[]
            {
                "Francesca Ruggeri"
            }),

            new CreditInfo(new string[]
            {
                "Post Production Manager"
            },
            new string[]
            {
                "Nurul Aisyah Binti Rahman",
                "Isaiah Emmanuel"
            }),

            new CreditInfo(new string[]
            {
                "Post Production Coordinator"
            },
            new string[]
            {
                "Kelvin Tan Wei Ming"
            }),

            new CreditInfo(new string[]
            {
                "Audio Editors"
            },
            new string[]
            {
                "Neville Radley",
                "Srinivas Raghavan"
            }),

            new CreditInfo(new string[]
            {
                "Post Production Assistants"
            },
            new string[]
            {
                "Bryan Lim Jia Hao",
                "Hafiz Roslan",
                "Fiona McCrae",
                "Mikkel Soren Lund"
            })
            #endregion

            #region MUSIC
            ,
            new CreditInfo(new string[]
            {
                "Music",
            },
            new string[]
            {
                
            }, true),

            new CreditInfo(new string[]
            {
                "Composer",
            },
            new string[]
            {
                "Nuno Ferreira"
            }),

            new CreditInfo(new string[]
            {
                "Music Advisor & Executive Producer"
            },
            new string[]
            {
                "Silver Finch Music",
                "Sami Haddad",
                "Moussa Diarra"
            }),

            new CreditInfo(new string[]
            {
                "Audio Engine"
            },
            new string[]
            {
                "FMOD Studio by Firelight Technologies Pty Ltd."
            })
            #endregion

            #region CONSULTING
            ,
            new CreditInfo(new string[]
            {
                "External Consulting"
            },
            new string[]
            {
            }, true),

            new CreditInfo(new string[]
            {
                "Game Consultant"
            },
            new string[]
            {
                "Marc-Olivier DELAUNAY"
            }),

            new CreditInfo(new string[]
            {
                "Sound Design Consultant"
            },
            new string[]
            {
                "Thierry VAUCLAIR"
            }),

            new CreditInfo(new string[]
            {
                "Northgate Advisory"
            },
            new string[]
            {
                "Didier BARRAULT",
                "Yann MORIN"
            })
            #endregion

            #region MISC
            ,
            new CreditInfo(new string[]
            {
                "FOCUS GROUP WORKS"
            },
            new string[]
            {
            }, true),

            new CreditInfo(new string[]
            {
                "Managing director"
            },
            new string[]
            {
                "Bernard LACROIX"
            }),

            new CreditInfo(new string[]
            {
                "Chief operating officer"
            },
            new string[]
            {
                "Patrice DUVIVIER"
            }),

            new CreditInfo(new string[]
            {
                "Production coordination"
            },
            new string[]
            {
                "Henri MAUGER"
            }),

            new CreditInfo(new string[]
            {
                "User research coordination"
            },
            new string[]
            {
                "Ophélie RENAULT",
                "Lou KERBRAT"
            }),

            new CreditInfo(new string[]
            {
                "User research assistance "
            },
            new string[]
            {
                "Sigrid FALK"
            }),

            new CreditInfo(new string[]
            {
                "Game design assistance"
            },
            new string[]
            {
                "Malo JOUBERT"
            }),

            new CreditInfo(new string[]
            {
                "Data coordination"
            },
            new string[]
            {
                "Marc-Aurèle VERNIER"
            }),

            new CreditInfo(new string[]
            {
                "Debug coordination"
            },
            new string[]
            {
                "Guy PASQUIER",
                "Paul-Henri RICHARD"
            }),
            new CreditInfo(new string[]
            {
                "Additional assistance"
            },
            new string[]
            {
                "Ewen SCHMITT"
            })
            #endregion

            #region EXT_CONSOLE_DEV
            ,
            new CreditInfo(new string[]
            {
                "Console ports"
            },
            new string[]
            {
            }, true),

            new CreditInfo(new string[]
            {
                "PORTSIDE CODEWORKS"
            },
            new string[]
            {
                "Fabien MARCHAND",
                "Régis TOURNIER",
                "Estelle GIRARD",
                "Alain COURTEVILLE",
                "Denis MARTEL"
            }),

            new CreditInfo(new string[]
            {
                "NIGHT OWL COLLECTIVE"
            },
            new string[]
            {
                "Romuald VAST (Romi)",
                "Karim SOOBRAH (Nightshade)"
            })
            #endregion

            #region OPENING_ANIMATION
            ,
            new CreditInfo(new string[]
            {
                "Opening animation"
            },
            new string[]
            {
            }, true),

            new CreditInfo(new string[]
            {
                "Directed by"
            },
            new string[]
            {
                "Roland Gagnier"
            }),

            new CreditInfo(new string[]
            {
                "Produced by"
            },
            new string[]
            {
                "Flickerbox"
            })
            #endregion

            #region QA_LOC
            ,
            new CreditInfo(new string[]
            {
                "QUALITY ASSURANCE"
            },
            new string[]
            {
            }, true),

            new CreditInfo(new string[]
            {
                "CHECKPOINT TESTING"
            },
            new string[]
            {
            }, true),

            new CreditInfo(new string[]
            {
                "QA ANALYSTS"
            },
            new string[]
            {
                "Zachary Bouchard",
                "Jonas Lemieux",
                "Gabriel Beauchesne",
                "Jacques Charest",
                "Louka Pelland",
                "Véronique Bergeron-Roy",
                "Marc-André Lachance",
                "Anthony Brassard",
                "Philippe Tessier",
                "Mégane Boisvert",
                "Matteo Guérard",
                "Dominic Lapointe",
                "Francis Landry",
                "Thibault Morand",
                "Liam Thériault",
                "Mathias Gosselin",
                "Jasmin Dufour",
                "Réjean Caron",
                "Frédérick Paquin-Labelle",
                "Mario Gendron",
                "Raymond Bélanger",
                "Léonie Picard"
            }),

            new CreditInfo(new string[]
            {
                "QA LEADS"
            },
            new string[]
            {
                "Tommy Vézina",
                "Jayden Cormier",
                "Marco Robitaille",
                "Dominic Lapointe",
                "Nolan Bissonnette",
                "Alicia Fréchette",
                "Kim-Antoine Leclerc"
            }),

            new CreditInfo(new string[]
            {
                "PROJECT MANAGERS"
            },
            new string[]
            {
                "Maude Rioux",
                "Blake Owen Harrow",
                "Éloi Deschamps"
            }),

            new CreditInfo(new string[]
            {
                "QA MANAGERS"
            },
            new string[]
            {
                "Cédrick Dubuc",
                "Guy-Philippe Paradis"
            }),

            new CreditInfo(new string[]
            {
                "LOCALIZATION"
            },
            new string[]
            {
            }, true),

            new CreditInfo(new string[]
            {
                "Wordbridge Co."
            },
            new string[]
            {
            }, true),

            new CreditInfo(new string[]
            {
                "French"
            },
            new string[]
            {
                "Aurélien du Verdier",
                "Margot Vernet",
                "Hélène Kastler",
                "Thibaud Morvan"
            }),

            new CreditInfo(new string[]
            {
                "German"
            },
            new string[]
            {
                "Greta Becker", 
                "Lukas Hofmann", 
                "Ursula Brandl"
            }),

            new CreditInfo(new string[]
            {
                "Spanish (EU)"
            },
            new string[]
            {
                "Nerea Olmedo",
                "Rubén Castillo"
            }),

            new CreditInfo(new string[]
            {
                "Italian"
            },
            new string[]
            {
                "Giulia Ranieri"
            }),

            new CreditInfo(new string[]
            {
                "Russian"
            },
            new string[]
            {
                "Strizh", 
                "Alesia Marchenko", 
                "Yegor Sokolin", 
                "Polina Zhuravleva", 
                "Vera Lapshina"
            }),

            new CreditInfo(new string[]
            {
                "Spanish (LatAm)"
            },
            new string[]
            {
                "Tradumar Language Partners",
                "Carmen del Prado",
                "Joaquín Ibarra",
                "Elvis del Valle"
            }),

            new CreditInfo(new string[]
            {
                "Kairos Lingua"
            },
            new string[]
            {
            }, true),

            new CreditInfo(new string[]
            {
                "Brazilian Portuguese"
            },
            new string[]
            {
            }),

            new CreditInfo(new string[]
            {
                "Project Manager"
            },
            new string[]
            {
                "Fábio Tavares"
            }),

            new CreditInfo(new string[]
            {
                "Lead Localization"
            },
            new string[]
            {
                "Caio Mendonça"
            }),

            new CreditInfo(new string[]
            {
                "Proofreading"
            },
            new string[]
            {
                "Vitor Kowalczyk"
            }),

            new CreditInfo(new string[]
            {
                "Localization Support"
            },
            new string[]
            {
                "Wesley Barreto"
            })
            #endregion

            #region LOC_PARTNERS
            ,
            new CreditInfo(new string[] {
                "Blue Harbor Publishing",
            }, null, true),

            new CreditInfo(new string[]
            {
                "Korean & Japanese"
            },
            new string[]
            {
                "Joanne Baek",
                "Haru Shin"
            }),

            new CreditInfo(new string[] {
                "Jadewind Publishing",
            }, null, true),

            new CreditInfo(new string[]
            {
                "Simplified & Traditional Chinese"
            },
            new string[]
            {
            }),

            new CreditInfo(new string[]
            {
                "Silkroute Translators"
            },
            new string[]
            {
                "Zhao Mingxuan", 
                "Zhao Martin", 
                "Chen Yiran", 
                "Tamsin", 
                "Orion", 
                "Quill", 
                "Marlow"
            }),

            new CreditInfo(new string[]
            {
                "LOCALIZATION QA"
            },
            new string[]
            {
                "Vellum"
            }, true),

            new CreditInfo(new string[]
            {
                "LQA Manager"
            },
            new string[]
            {
                "Javier M. Cordero Paz"
            }),

            new CreditInfo(new string[]
            {
                "LQA Coordinators"
            },
            new string[]
            {
                "Alba Ferrán",
                "Salvatore Genco"
            }),

            new CreditInfo(new string[]
            {
                "LQA Testing Team"
            },
            new string[]
            {                 
            }, true),

            new CreditInfo(new string[]
            {
                "English"
            },
            new string[]
            {
                "Stacy Moravec"
            }),

            new CreditInfo(new string[]
            {
                "Italian"
            },
            new string[]
            {
                "Chiara Lombardo"
            }),

            new CreditInfo(new string[]
            {
                "Ukrainian"
            },
            new string[]
            {
                "Iryna Bondar"
            }),

            new CreditInfo(new string[]
            {
                "European Spanish"
            },
            new string[]
            {
                "Marta Requena"
            }),

            new CreditInfo(new string[]
            {
                "French"
            },
            new string[]
            {
                "Lison Baudry",
                "Anaïs Ferrat"
            }),

            new CreditInfo(new string[]
            {
                "German"
            },
            new string[]
            {
                "Mira Ellwood",
                "Tobias Krämer",
                "Jannik Krämer"
            }),

            new CreditInfo(new string[]
            {
                "Mexican Spanish"
            },
            new string[]
            {
                "Renata Galli",
                "Ximena Robles Duarte"
            })
            #endregion

            #region OUTSOURCING
            ,
            new CreditInfo(new string[] {
                "Publishing Partners"
            }, null, true),

            new CreditInfo(new string[]
            {
                "Blue Harbor Publishing"
            }, new string[] { }, true),

            new CreditInfo(new string[]
            {
                "Business Development Manager"
            },
            new string[]
            {
                "Taeho Nam"
            }),

            new CreditInfo(new string[]
            {
                "Marketing/PR Lead"
            },
            new string[]
            {
                "Minjae Ryu"
            }),

            new CreditInfo(new string[]
            {
                "Japan Marketing Manager"
            },
            new string[]
            {
                "Mori Haruka"
            }),

            new CreditInfo(new string[]
            {
                "Marketing Associate"
            },
            new string[]
            {
                "Jeon Woojin"
            }),

            new CreditInfo(new string[]
            {
                "Release Manager"
            },
            new string[]
            {
                "Dohyun Kang"
            }),

            new CreditInfo(new string[] {
                "Jadewind Publishing",
            }, null, true),

            new CreditInfo(new string[]
            {
                "Publishing Team"
            },
            new string[]
            {
                "Ramon Quiroga",
                "Nimbus",
                "Coldtea",
                "Mimi Zhou",
                "Leo Tang",
                "Taohuaxi",
                "Su Mingyue",
                "Mateo",
                "RiverBell",
                "Kiki",
                "Fang Yu",
                "Tuantuan",
                "Pivo",
                "Andrei Fonseca",
                "qwrtz",
                "Rogue Zhang",
                "Sunnysnowy",
                "Hao Sun",
                "tikava",
                "Ayumi",
                "StormKid",
                "Dreaming",
                "Hikari Lan",
                "Wancha"
            })
            #endregion

            #region PROMOTION
            ,
            new CreditInfo(new string[]
            {
                "PRESS RELATIONS"
            },
            new string[]
            {
            }, true),

            new CreditInfo(new string[]
            {
                "North America - Redwood Press Office"
            },
            new string[]
            {
                "Vanessa Redwood Ashgrove",
                "Gavin Ostrander",
                "Deshawn Pollard"
            }),

            new CreditInfo(new string[]
            {
                "Europe - Starlane Media"
            },
            new string[]
            {
                "Leila Benchikh",
                "Eleanor Whitcombe",
                "Lars KK \"Rodrigo\" Henriksen",
                "Jana Falkner",
                "Alonso Barranco",
                "Gauthier, Udo, Pablo & Lorenzo",
                "Niklas Bruno Brauer",
                "Linnea Henriksen"
            }),

            new CreditInfo(new string[]
            {
                "United Kingdom - Amber Quay"
            },
            new string[]
            {
                "Priya Chau",
                "Philippa Dunmore"
            }),

            new CreditInfo(new string[]
            {
                "Kairos Lingua PR Team"
            },
            new string[]
            {
                "Fábio Tavares",
                "Lívia Rocha",
                "Paula Yumi Nakashima",
                "Beatriz Pimentel",
                "Wellington Braga"
            }),

            new CreditInfo(new string[]
            {
                "INFLUENCER MARKETING"
            },
            new string[]
            {
            }, true),

            new CreditInfo(new string[]
            {
                "Castwave"
            },
            new string[]
            {
                "Sophie-Claude Trudel",
                "Maxim Gervais"
            }),

            new CreditInfo(new string[]
            {
                "Bold Beacon"
            },
            new string[]
            {
                "Brianna Holt",
                "Rex V",
                "Conor Ashe-Bradley"
            })
            #endregion

            #region THANKS
            ,
            new CreditInfo(new string[] {
                "Special Thanks"
            }, null, true),

            new CreditInfo(new string[] {
                " "
            }, new string[] {
                "Sol Abramson",
                "Glen Porter",
                "Vito Lorusso",
                "Hank Dorsey",
                "Bea Lindell",
                "Jamal Pierce",
                "Hiroshi Kanemura",
                "Kenta Ashworth",
                "Rey Santillan",
                "Talia Bergstrom",
                "Jules Ferland",
                "Nico Serrano",
                "Victoria K. Lam",
                "Mathis Grondin",
                "Emilio Varela",
                "Miriam Goldfarb",
                "Kelsey Durant",
                "Jenna Wisniewski",
                "Lucia Fontana",
                "Marco De Santis",
                "Petra Holm",
                "Clifford Rausch",
                "Terry Blackwood",
                "Kate Donovan",
                "Bruno Antunes",
                "Luis Montero",
                "Quinn Abernathy",
                "Imran Qureshi",
                "Erin Takahara",
                "Lyle Crandall",
                "Ifeoma Okafor",
                "Tasha Greenwood",
                "Harvey Brandle",
                "Seth Rosenblatt",
                "Tyson Merrick",
                "Declan Fahey",
                "Eugene Wu",
                "Russell Haines",
                "Clark Pennington",
                "Marty Kaplan",
                "Courtney Vogel",
                "R.J. Nowacki",
                "Bridget Lanford",
                "Otto Brenner",
                "Jessa Dimaculangan",
                "Maureen Tully",
                "Vivian Huang",
                "Peony Kwok",
                "Leonard Bramwell",
                "Dale Stonebridge",
                "Nikos Petridis",
                "TJ Quintana",
                "Reid Barlow",
                "Abena Boateng",
                "Gareth Pryor",
                "Lou Castellucci",
                "Roni Feldberg",
                "Ezra Wolfe",
                "Levi Grunberg",
                "Stefano Russo",
                "Grace Yoon",
                "Eddie Jang",
                "Hollis Kemper",
                "Gino Ferraro",
                "Bernie Kessel",
                "Gil Hartwell",
                "Norman Vail",
                "Morton Sachs",
                "Barry Olson",
                "Rudy Fiorello",
                "Joanna Riedel",
                "Lorna Tseng",
                "Burt Klein",
                "Wyatt Reese",
                "Nora Whitman",
                "Beth M. Carver",
                "Amy Thornton",
                "Jill Haverford",
                "Noel Brody",
                "Hope DeLuca",
                "Vance Moon",
                "Lloyd Ashcombe",
                "Wendell Haas",
                "Clive Barrow",
                "Hector Alvarez",
                "Dennis Fallon",
                "Simone Baxter",
                "Esperanza Ruiz",
                "Floyd Hensley",
                "Kirk Maddox",
                "Stanley Jeong",
                "Kendra Ballard",
                "Lindsey Marsh",
                "Vern Kolb",
                "Gina Morello",
                "Wendy Pratt",
                "SoHee Bang",
                "Elliot Ravenscroft",
                "Milton Sauer",
                "Bonnie Harlow",
                "Genevieve Dupuis",
                "Warren Fletcher",
                "Cody Rendell",
                "Mae Dizon",
                "Brent Sundquist",
                "Liz Hartmann",
                "Kristen Doyle",
                "Shane Easton",
                "Eli Brandeis",
                "Rory Hawkins",
                "Corey Tindall",
                "Tara Kovach",
                "Colleen Brady Watts",
                "Ed Petrauskas",
                "Hal Bowman",
                "Lenny Moonfield",
                "Bernadette O'Rourke",
                "Shari Weinberg",
                "Tomas Echevarria",
                "Saul Berman",
                "Doug Keegan",
                "Carmine Buonocore",
                "Alec Hargrove",
                "Ralph Santoro",
                "Aldo Marchesi",
                "Aldo Marchesi II",
                "Lance Bertolini",
                "Zach Hollander",
                "Wilson Teo",
                "Jed Colby",
                "Ty-Robert Garrity",
                "Harris Silverman",
                "Rodrigo Matos",
                "Ernesto Palma",
                "Omar Nasser",
                "Terence Goh",
                "Benji Lerman",
                "Andres Tolentino",
                "Dominique Gagnon",
                "Seamus O'Keefe",
                "Bruce Haldane",
                "Shannon Corliss",
                "Gene Tuttle",
                "Anjali Desai",
                "Ploy Srisuk",
                "Tiffany Duke",
                "Desmond Ford",
                "Natasha Weiss",
                "Morty Feinstein",
                "Kayla McGrath",
                "Alexa Soto",
                "Herm Glass",
                "Maarja Tamm",
                "Hillary Brenneman",
                "Gwen Farley",
                "Delia Frost",
                "Dina Rothman",
                "AubreyyBlue",
                "Audrey Qian",
                "Dorothy Kemp",
                "Louise Tanner",
                "Reiko Fujimura",
                "Tony Colletti",
                "Stu Horowitz",
                "Dragan Petrovic",
                "Murray Fox",
                "Drew Kaminsky",
                "Ilse De Groot",
                "Carla Hastings",
                "Dom Iacobelli",
                "Bud Kerrigan",
                "Ted Varga",
                "Benny Castañeda",
                "Tammy Gardner",
                "Ama Boakye",
                "Wally Fenwick",
                "Graeme Pickering",
                "Toby Reynolds",
                "Kieran Doherty",
                "Stacey Burke",
                "Jasmine Ocampo",
                "Kenneth Lyons",
                "Marcos Beltrán",
                "Irwin Raskin",
                "Everett Banks",
                "Joaquim Pereira",
                "Claude Boulanger",
                "Sidney Roth",
                "Yu Han",
                "Molly Keane",
                "Arjun Mehta",
                "Devin Ramdeen",
                "Shanice Wallace",
                "Abigail Strand",
                "Cornell Baptiste",
                "Eddie Coburn",
                "Sal Benedetto",
                "Tanner Bisbee",
                "Kurt Lang",
                "Marc Delisle",
                "Norm Blackburn",
                "Bob Hatcher",
                "Milt Deravo",
                "Ward Pemberly",
                "Kyle T. Wexford",
                "Chase Monroy",
                "Logan Jankowski",
                "Dustin Kroll",
                "Jillian Vandermeer",
                "Patti Lohr",
                "Katie Ambler",
                "Glenn Riker",
                "Mason Whitlow",
                "Henry Cha",
                "Brady Lusk",
                "Crispin Tate",
                "Giada Bellini",
                "Ruby Ainsworth",
                "Eldon Prewitt",
                "Gordy Hummel",
                "Janet Holliday",
                "Nils Ekdahl",
                "Marisol Fenn",
                "The Walt Disney Company Regional Teams",
                "The Walt Disney Consumer Products Team",
                "Danita Hughes",
                "Jess Liao",
                "Calvin Hsieh",
                "Kip Brannigan",
                "Bart Fennimore",
                "Rhonda Ealy",
                "Dolores Wren",
                "Brock Dunleavy",
                "Vinnie LoPresti",
                "Heath Lindgren",
                "Rocco Valenti",
                "Serena Chiu",
                "Elmer Gustafson",
                "Lihua Fan",
                "Kendall Beaumont",
                "Edwin Farrah",
                "Man Lo",
            }),

            new CreditInfo(new string[] {
                "In loving Memory of"
            }, new string[] {
                "Noémie \"Little Comet\" Vasquel-Ardent",
            }),

            new CreditInfo(new LocID[] {
                new LocID("mnuCreditsThank")
            }, null, true)
            #endregion
        };
    }
}
