using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace STEPStepper
{
    /// <summary>
    /// Holds one exchange file's numbered records: raw definition text keyed by record number, plus
    /// the typed entities built from them. All parsing runs inside the constructor.
    /// </summary>
    public class STEPFile
    {
        //Caches all types in the STEPEntity class, causing them to be cached by reflection, speeding up searches
        static bool typesInitialized = false;
        public STEPFile(string fileName)
        {
            // The order matters. ParseLoaded needs every definition cached first, because a
            // reference can point to a record defined later in the file.
            Init();
            PreloadDefinitions(fileName);
            ParseLoaded();
        }
        //Regex patterns for detecting and the improving the parsing and storing of STEP file types
        static Regex identifierPattern = new Regex(@"#\d+", RegexOptions.Compiled);
        /// <summary>
        /// A doubled quote inside a string is the escaped quote and stays inside the match.
        /// </summary>
        static Regex stringPattern = new Regex(@"'(?:[^']|'')*'", RegexOptions.Compiled);
        /// <summary>
        /// Requires a decimal point. So "12" is left to the integer pattern, while "1.", "-0.5" and
        /// "2.5E-3" match here.
        /// </summary>
        static Regex realPattern = new Regex(@"[\+-]?\d+\.\d*(E[\+-]?\d*)?", RegexOptions.Compiled);
        static Regex integerPattern = new Regex(@"[\+-]?\d+", RegexOptions.Compiled);
        static Regex enumPattern = new Regex(@"\.\w[\w\d]*\.", RegexOptions.Compiled);
        static Regex typedParameterPattern = new Regex(@"[\w_]+\(", RegexOptions.Compiled);
        /// <summary>
        /// The leading '!' is allowed so user-defined type names match. If the match does not start
        /// at index 0, ParseEntity treats the definition as having no type name.
        /// </summary>
        static Regex typeNamePattern = new Regex(@"!*[\w_]+", RegexOptions.Compiled);

        //Stores the definitions for every proper STEP type in the file
        Dictionary<int, string> definitions = new Dictionary<int, string>();
        //Stores every STEP fiel type that has been deserialised already.
        Dictionary<int, STEPEntity> entities = new Dictionary<int, STEPEntity>();
        //Regex pattern to save as static for finding the instance name
        Regex instanceNamePattern = new Regex(@"#\d+=", RegexOptions.Compiled);

        //Gets a STEP entity of a given id. Does not contain STEP modifiers
        public STEPEntity GetById(int id)
        {
            //This is a local cache, in case the GetEntity function is called a lot
            if (entities.ContainsKey(id))
            {
                // A reference resolved earlier through GetById or ParseLoaded is returned as is,
                // so each number maps to one entity object.
                return entities[id];
            }
            //THis is a check on the STEP definition table. If not found, a null is returned
            if (definitions.ContainsKey(id))
            {
                // The number is cached as null before its parameters are resolved, so a reference
                // back to a record still being built (a reference cycle) resolves to null instead of
                // recursing without end.
                entities.Add(id, null);
                //Because the value is found in the STEP file, and is recorded as valid, it is parsed
                STEPEntity result = ParseEntity(id, definitions[id]);
                //The result is then saved to the cache, in case it is called again
                entities[id] = result;
                // The result is cached even when it is null, so a definition that failed to build
                // is not parsed again.
                return result;
            }
            //No types are returned, null is the retirn type
            return null;
        }

        ///Gets all entities of a given type T
        public IEnumerable<KeyValuePair<int, T>> GetEntities<T>() where T : STEPEntity
        {
	        //This line gets every key and orignal STEPEntity, filters out all non-T types, then creates a new KeyValuePair<int, T> for every object. The
            //new key is the original key, and the new value is a typecast to T of the original value
            return from stepEntity in entities where stepEntity.Value is T select new KeyValuePair<int, T>(stepEntity.Key, stepEntity.Value as T);
        }

        //Gets the first instance of an object of type T. Note: For any records that are going to have only a single output (like header-section in STEP-edited output)
        public T GetEntity<T>() where T : STEPEntity
        {
            // Throws InvalidOperationException when no entity of type T exists. With several
            // matches, which one comes first follows dictionary enumeration order.
            return entities.First(x => x.Value is T).Value as T;
        }

        //Pre-load the STEP types from memory in a primitive fashion, to this point only type definitions are accepted
        void Init()
        {
           //If we haven't been here before, specifically reflect off of the STEPEntity type (and all defined product types)
            if (typesInitialized == false)
            {                
                // Only nested types of STEPEntity are visited. Reading their attributes warms the
                // reflection cache, and the result is thrown away.
                foreach (var type in typeof(STEPEntity).GetNestedTypes())
                {
                    Attribute[] customAttributesForType = Attribute.GetCustomAttributes(type);
                    //This should cache all customg STEP types into RAM, ready for a speeder option when types are read
                }
                // This static flag is shared by every STEPFile, so the warm-up runs once per
                // process.
                typesInitialized = true;
            }    
        }

        //Pre-loads a file and reads in every definition
        void PreloadDefinitions(string fileName)
        {
            //Declaring a string to keep a temporary, growable copy of a complete line
            StringBuilder sb = new StringBuilder();
            // Holds an unfinished statement across lines. The pieces are joined with no separator,
            // so a line break inside a string disappears.
            string previousLine = "";

            //Now we can read through every file
            foreach (string line in File.ReadAllLines(fileName))
            {
                //Appends the new line to the end of the previous lines, on the same command statement
                string currentLine = previousLine + line;
                //Checks if the complete statement is in. This will be the go signal. Blanks after the ';' don't count
                if (currentLine.TrimEnd().EndsWith(";"))
                {
                    //Checks whichver batch is being read, whatever blanks come before the '#'
                    if (currentLine.TrimStart().StartsWith("#"))
                    {
                        //Cache a definition
                        CacheDefinition(removeWhitespace(currentLine));
                    }
                    //Any other complete statement is kept aside
                    else 
                    {
                        // Statements that do not start with '#' go here, but this builder is never
                        // read after the loop.
                        sb.AppendLine(removeWhitespace(currentLine));
                    }

                    //The current line has been saved, so we can clear it out and move to the next line.
                    previousLine = "";
                }
                //Otherwise, the END-ISO character wasn't found, so the next line must be read in
                else
                {
                    //Store the current line for the next one
                    previousLine = currentLine;
                }
            }
        }

        //Removes all whitespace except those inside a STEP string
        string removeWhitespace(string input)
        {
            //Declaring values we'll need
            StringBuilder sb = new StringBuilder();
            // Flips on every quote character, so a doubled quote inside a string toggles twice and
            // leaves the state unchanged.
            bool inString = false;
            
            for(int i = 0; i < input.Length; i++)
            {
                //Getting the current character
                char character = input[i];
                //Checking if it's the string breakpoint
                if(character == '\'')
                {
                    // The quote itself is flipped before the test below, and it is always kept
                    // because it is never a space.
                    inString = !inString;
                }
                //If we're still in a string, or it isn't whitespace (a space or a tab)
                if(inString || !char.IsWhiteSpace(character))
                {
                    //Then we save the character into the StringBuilder
                    sb.Append(character);
                }
            }
            // Spaces and tabs outside strings are removed alike.
            return sb.ToString();
        }

        /// <summary>
        /// Expects whitespace already stripped, such as "#12=FOO(1);". That gives index 12 and
        /// stored text "FOO(1);". A line without '=' right after the number fails in int.Parse, and
        /// a repeated number throws from Add.
        /// </summary>
        void CacheDefinition(string line)
        {
            //Setting up the variables that we need to check for the instance fields
            int readHead = 0;
            //Getting the match of the line
            Match match = instanceNamePattern.Match(line, readHead);
            //Storing the length of it for later if it skips forward
            int length = match.Length;
            //Adding the length found to the offset to the line
            readHead += match.Length;
            //We'll need the index for caching in the dictionaries later
            int index = int.Parse(line.Substring(1, length - 2));

            //This extracts the type name and parameters
            definitions.Add(index, line.Substring(length));
        }

        /// <summary>
        /// Every record is built through GetById, which also breaks reference cycles. Records that
        /// were already built while references were resolved are skipped.
        /// </summary>
        void ParseLoaded()
        {
            // GetById only writes to entities, never to definitions, so this enumeration is not
            // disturbed.
            foreach (var key in definitions.Keys)
            {
                if (entities.ContainsKey(key) == false)
                {
                    GetById(key);
                }
            }
        }

        /// <summary>
        /// Returns the text from start up to and including the bracket that closes the first '('.
        /// For "LENGTH(5.0),#3" this gives "LENGTH(5.0)".
        /// </summary>
        string ExtractTypedParameter(string definition, int start)
        {
            int bracketCounter = 0;
            bool hadBrackets = false;
            int end = start;            
            // Before the first '(' the counter is zero, so hadBrackets keeps the loop running
            // until it has been opened once.
            for (int i = start; i < definition.Length && (hadBrackets == false || bracketCounter > 0); i++)
            {
                if (definition[i] == '(')
                {
                    bracketCounter++;
                    hadBrackets = true;
                }
                else if (definition[i] == ')')
                {
                    bracketCounter--;
                }
                end++;
            }

            return definition.Substring(start, end - start);
        }

        //Requires a definition and a readHead reference: Definition to read parameters + the currentPosition to look
        List<object> ExtractParameters(string definition, ref int readHead)
        {
            //Creating a list as a placeholder for 
            List<object> parameters = new List<object>();
            // On entry, readHead points at the first parameter. On return, it points at the
            // closing ')' or ';', and the caller steps past it.
            char peekedCharacter = definition[readHead];
            // A definition missing its closing ')' or ';' runs past the end of the string and
            // throws IndexOutOfRangeException.
            while (peekedCharacter != ')' && peekedCharacter != ';')
            {
                //Checks if the next character is a comma. This is the only tpye that is just skipped
                if (peekedCharacter == ',')
                {
                    //Skips any white space
                    do
                    {
                        readHead++;
                    }
                    while (definition[readHead] == ' ');
                }

                // The comma step already moved readHead, so the character is read again before
                // dispatch.
                peekedCharacter = definition[readHead];
                switch (peekedCharacter)
                {
                    //An unset value was found, so null needs to be added.
                    case '$':
                        parameters.Add(null);
                        //Moving the read head forward past the '$' token
                        readHead++;
                        break;
                    //In this case, a sub-list of items was found, so a call back to the ExtractParameters can handle it
                    case '(':
                        //Moving the head onto the element that the user wants to read from
                        readHead++;
                        // The nested call stops on the inner ')', and the next readHead++ moves
                        // past that bracket.
                        parameters.Add(ExtractParameters(definition, ref readHead));
                        readHead++;
                        break;
                    //Overridens, which are never used in this context
                    case '*':
                        parameters.Add(null);
                        readHead++;
                        break;
                    //A reference
                    case '#':
                        {
                            //Parsing the number as a new index. 
                            var match = identifierPattern.Match(definition, readHead);
                            //Checking if the match was valid, and if it's the exact same index as the read head.
                            if (match.Success && match.Index == readHead)
                            {
                                // Recursing through GetById builds referenced entities first. In a
                                // reference cycle, the reference back to the record still being
                                // built is null.
                                parameters.Add(GetById(int.Parse(match.Value.Substring(1))));
                            }
                            // On a failed match the length is 0, so readHead does not move and
                            // nothing is added.
                            readHead += match.Length;
                        }
                        break;
                    //A string value was read, so the regex pattern needs to be run to ensure it is one
                    case '\'':
                        {
                            var match = stringPattern.Match(definition, readHead);
                            //Checking if the match was valid, and if it's the exact same index as the read head.
                            if (match.Success && match.Index == readHead)
                            {
                                // Quotes are removed and doubled ones undone: "'it''s'" is added as "it's".
                                parameters.Add(match.Value.Substring(1, match.Length - 2).Replace("''", "'"));
                            }
                            readHead += match.Length;
                        }
                        break;
                    //An enum was read. This is a variety of types, so the parameters are always known
                    case '.':
                        {
                            var match = enumPattern.Match(definition, readHead);
                            //Checking if the match was valid, and if it's the exact same index as the read head.
                            if (match.Success && match.Index == readHead)
                            {
                                try
                                {
                                    // Dots are removed and case is ignored, so ".T." and ".t."
                                    // both give STEPEnum.T.
                                    parameters.Add(Enum.Parse(typeof(STEPEnum), match.Value.Substring(1, match.Length - 2), true));
                                }
                                catch (ArgumentException)
                                {
                                    //If this enum hasn't been seen before, then it gets put in the 'Unknown' bucket
                                    parameters.Add(STEPEnum.UNKNOWN_STEPENUM_VALUE);
                                }
                            }
                            readHead += match.Length;
                        }
                        break;
                    //By default to save the Regex engines, this checks if this is likely a value.
                    default:
                        //This default adds a basic check for the three major number types, starting with real, before integar, and then typed parameters    
                        {
                            //Real values need to parse before intenger, as otherwise it'll match the integar too, and then mess up the other parser, attempting to parse a (int).(int).
                            var match = realPattern.Match(definition, readHead);
                            //This checks if the match was valid, or if it's known to be a real value or not (or not a number at all)
                            if (match.Success && match.Index == readHead)
                            {
                                // The file's '.' is the decimal point whatever the user's culture.
                                parameters.Add(double.Parse(match.Value, System.Globalization.CultureInfo.InvariantCulture));
                            }
                            else
                            {
                                //This tests an integarish match at the head of the parsing stream
                                match = integerPattern.Match(definition, readHead);
                                //This checks if the value is or is not a valid integer
                                if (match.Success && match.Index == readHead)
                                {
                                    // An integer too large for int throws OverflowException here.
                                    parameters.Add(int.Parse(match.Value));
                                }
                                else
                                {
                                    //As this doesn't match with a normal number type as found earlier in the pipeline, this probably matches with a type alias, which needs to be parsed
                                    match = typedParameterPattern.Match(definition, readHead);
                                    if (match.Success && match.Index == readHead)
                                    {
                                        //As this case needs the full extraction methods, this takes a different approach.
                                        string typedParameter = ExtractTypedParameter(definition, readHead);
                                        // Inline typed values such as "LENGTH(5.0)" are not cached
                                        // and get id -1.
                                        parameters.Add(ParseEntity(-1, typedParameter));
                                        
                                        //The read has can still be skipped here, as the parameter needn't be parsed again in ParseEntity
                                        readHead += typedParameter.Length;
                                        // Returns early because readHead has already been advanced
                                        // by the full typed text. If nothing matched at readHead,
                                        // nothing is added below and the loop does not advance.
                                        break;
                                    }
                                }
                            }
                            if (match.Success && match.Index == readHead) readHead += match.Length;
                        }
                        break;

                    
                }
            }
            return parameters;
        }

        //This is the main segment that does the magic.
        STEPEntity ParseEntity(int id, string definition)
        {
            // Either a type name at index 0 is followed by "(", so parameters start after it, or a
            // complex record starts with "(" and parameters are read from index 0.
            var typeMatch = typeNamePattern.Match(definition, 0);
            
            //Checks if a type was found
            if(typeMatch.Success)
            {
                //This deals with removing the parameter positions if required. 
                bool removedParameterPositions = typeMatch.Index != 0;
                //This saves the statement with no parameter positions saved.
                var type = STEPType.ReadType(removedParameterPositions ? "" : typeMatch.Value);
                //This specifies where the parameters start.
                var parameterStart = removedParameterPositions ? 0 : (typeMatch.Length + 1);
                //The parameters are read through next.
                var parameters = ExtractParameters(definition, ref parameterStart);
                // Any construction failure, such as a missing constructor or bad argument types,
                // gives null instead of an exception.
                try
                {
                    //The parameters and type are then resolved into an instance of STEPEntity, which is returned
                    return Activator.CreateInstance(type, new object[] { parameters }) as STEPEntity;
                }
                catch(Exception)
                {
                    return null;
                }
                
            }
            else
            {
                return null;
            }
        }
    }
}
