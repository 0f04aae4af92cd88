/*
 * Holds the data of one invoice in object-typed fields: header amounts, dates, a single detail
 * line, electronic-document XML and transport details. Each field is reached through a property
 * whose setter checks and converts incoming text, and whose getter reports an unset field as
 * DBNull.Value. Most setters map null, DBNull.Value and the literal text "null" to DBNull.Value,
 * and reject bad input by throwing a plain Exception with a Spanish message. A few setters read
 * state that other setters write: DiasCredito consults FormaPago, and the transport setters
 * consult the stored TipoDespacho, so those two must be assigned first. Decimal fields are
 * normalized with a separator read when the instance is created, and the XML properties are parsed
 * on assignment.
 */
using System;
using System.Data;
using Util;
using System.Xml;
using System.ComponentModel;

namespace Ventas
{
	public class Obj_Factura
	{
		#region "Atributos"				
		/// <summary>
		/// Header fields start as null, meaning never assigned, and their getters turn that into
		/// DBNull.Value. Setters store DBNull.Value, a converted value or trimmed text. The stored
		/// type varies by field: amounts such as NETO and TOTAL keep their digits as strings, dates
		/// keep a DateTime and flags keep a bool.
		/// </summary>
		object COD_FACTURA;
		object NUMERO_FACTURA;
		object FECHA;		
		object NETO;
		object IVA;
		object OTROS_IMPUESTOS;
		object OTROS_IMPUESTOS_RECUPERABLES;
		object TOTAL;		
		object FECHA_IMPRESION;
		object OBSERVACION;
		object ORDEN_COMPRA;
		object DESCRIPCION;
		object CANTIDAD;		
		object DIRECCION;
		object COMUNA;
		object ELECTRONICA;
		object EXENTA;
		object VIGENTE;
		object AJUSTE_IVA;
        

        /// <summary>
        /// Only the TipoDT setter creates this, so TipoDT reads as DBNull.Value until it has been
        /// assigned once.
        /// </summary>
        Obj_DatosComunes dc;
        /// <summary>
        /// Keeps the document's OuterXml as a string, or DBNull.Value. The DTE getter can rewrite
        /// it by prepending an XML declaration.
        /// </summary>
        object _DTE; //XML: DTE
        /// <summary>
        /// Keeps the value exactly as assigned once it has been shown to parse as XML, not a
        /// re-serialized copy.
        /// </summary>
        object _TED; //XML: Timbre Electronico o DD
		/// <summary>
		/// Changed only by non-empty assignments; null and empty input leave the previous value in
		/// place.
		/// </summary>
		object _CodEnvioDTE;
		/// <summary>
		/// Stored as Int64, unlike NETO and IVA, which keep their digits as strings.
		/// </summary>
		object _TotalExento;
		object _DetalleExento;
		object _IvaRetenido;
		/// <summary>
		/// Set only through DetalleFactura; getDTDetalleFactura builds a separate table and never
		/// writes here.
		/// </summary>
		DataTable _DetalleFactura;

		/// <summary>
		/// Holds a decimal after parsing. Negatives are allowed here, unlike the reference price
		/// and quantity.
		/// </summary>
		object _PrecioUnitarioNeto;
		/// <summary>
		/// An int of at most nine digits, or DBNull.Value.
		/// </summary>
		object _NumeroDesignado;

		object _FechaOC;
		object _NotaPedido;
		object _FechaNotaPedido;
		object _CodProducto;
		object _CodCesion;
		/// <summary>
		/// Unlike _DTE, this keeps an XmlDocument object rather than its text.
		/// </summary>
		object _AEC; //XML: AEC

		/// <summary>
		/// An int code of a single digit once validated.
		/// </summary>
		object _TipoVenta;

		object _PrecioReferencia;
		object _CantidadReferencia;
		object _UnidadMedidaReferencia;

		object _Tamano;
		object _UnidadMedida;

		/// <summary>
		/// Holds a dte.Tipos.FormaPago value once resolved. DiasCredito reads it through the
		/// FormaPago property.
		/// </summary>
		object _FormaPago;
		object _DiasCredito;
		object _FechaVencimiento;

		object _IndicadorServicio;

        
		/// <summary>
		/// Holds a dte.Tipos.TipoDespacho value. The transport setters below compare it against
		/// BodegadelClienteSucursal to decide whether to clear their own field.
		/// </summary>
		object _TipoDespacho;
		/// <summary>
		/// The transport values from here down can be cleared by the glosa texts or by the despacho
		/// type in their setters.
		/// </summary>
		object _RutTransportista;
		object _Chofer;
		object _RutChofer;
		object _Patente;
		object _PatenteCarro;
		object _FechaSalida;
		object _FechaLlegada;
        #endregion

        #region "Propiedades"
        public object CodFactura
		{
			get
			{
				// Returns DBNull.Value until a code has been assigned; after assignment the field
				// holds the digits as a string.
				if(this.COD_FACTURA==null)
					return System.DBNull.Value;
				else
					return this.COD_FACTURA;
			}
			set
			{
				// There is no null branch here, so the value must be non-null. Equals("") is only
				// true for a string, so a number passed as Int64 skips this check and is validated
				// through ToString below.
				if(value.Equals(""))
					throw new Exception("El código de la factura no debe estar vacío");
				else
				{
					// Only the exact string "null" clears the code. DBNull.Value is not matched
					// here; its text is empty, so it fails the parse below and raises the numeric
					// message.
					if(value.Equals("null"))
						this.COD_FACTURA=System.DBNull.Value;
					else
					{
						// The 18-character cap is measured on the raw text before parsing, so
						// surrounding spaces and leading zeros count. 18 digits always fit in
						// Int64, whose maximum has 19.
						if(value.ToString().Length>18)
							throw new Exception("El código de la factura no puede tener más de 18 dígitos");
						else
						{
							try
							{
								// Int64.Parse accepts surrounding whitespace and leading zeros,
								// and converting back to text drops them: " 0042" (5 characters)
								// passes the cap and is stored as "42".
								Int64 cod=Int64.Parse(value.ToString());
								if(cod<0)
									throw new Exception("El código de la factura no debe ser menor que cero");
								else
									this.COD_FACTURA=cod.ToString();
							}
							catch
							{
								// Text that Int64.Parse cannot read surfaces with this
								// numeric-format message.
								throw new Exception("El código de la factura debe ser numérico");
							}
						}
					}
				}
			}
		}

		public object TipoDT
		{
			get
			{
                // Until the setter has run once there is no instance to ask, so the getter answers
                // DBNull.Value.
                if (this.dc == null)
					return System.DBNull.Value;
				else
                    return this.dc.TipoDT;
			}
			set
			{
				// Each assignment replaces the held instance with a new one built with false, and
				// only then sets TipoDT on it. Anything held by the previous instance is therefore
				// replaced.
				dc = new Obj_DatosComunes(false);
				dc.TipoDT = value;
			}
		}

		/// <summary>
		/// Runs once per construction, creating a BD_Util only to read the decimal separator. Every
		/// decimal setter below splits and rebuilds numbers with this string, so its value decides
		/// how text like "12.5" is read.
		/// </summary>
		private string separador = (new BD_Util()).getSeparadorDecimales();

		public object NumeroFactura
		{
			get
			{
				if(this.NUMERO_FACTURA==null)
					return System.DBNull.Value;
				else
					return this.NUMERO_FACTURA;
			}
			set
			{
				// Same rules as CodFactura with a ten-character cap; ten digits fit in Int64, so
				// "9999999999" is accepted and stored as that string.
				if(value.Equals(""))
					throw new Exception("El número de la factura no debe estar vacío");
				else
				{
					if(value.Equals("null"))
						this.NUMERO_FACTURA=System.DBNull.Value;
					else
					{
						if(value.ToString().Length>10)
							throw new Exception("El número de la factura no puede tener más de 10 dígitos");
						else
						{
							try
							{
								// Leading zeros vanish on storage: "0000012345" passes the cap and
								// is kept as "12345".
								Int64 num=Int64.Parse(value.ToString());
								if(num<0)
									throw new Exception("El número de la factura no debe ser menor que cero");
								else
									this.NUMERO_FACTURA=num.ToString();
							}
							catch
							{
								throw new Exception("El número de la factura debe ser numérico");
							}
						}
					}
				}
			}
		}

		public object NumeroDesignado
		{
			get
			{
				// Writes DBNull.Value into the field on first read, so after any read the field is
				// never null.
				if(this._NumeroDesignado==null)
					this._NumeroDesignado=System.DBNull.Value;
				return this._NumeroDesignado;
			}
			set
			{
				int longitudMaxima=9;
				// null, DBNull.Value, the text "null" and empty text all clear the number instead
				// of failing.
				if(value==null)
					this._NumeroDesignado=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
					this._NumeroDesignado=System.DBNull.Value;
				else if(value.ToString()==string.Empty)
					this._NumeroDesignado=System.DBNull.Value;
				else
				{
					int val=0;
					// Trimmed text must fit an int. The length rule is measured on the parsed
					// number, so "0000000001" is accepted as 1, while 2147483647 parses but fails
					// the nine-digit check; the largest accepted value is 999999999.
					if(!int.TryParse(value.ToString().Trim(), out val))
						throw new Exception("El número designado debe ser numérico, entero y menor a 2147 millones");
					else
					{
						if(val<0)
							throw new Exception("El número designado no debe ser menor que cero.");
						else if(val.ToString().Length>longitudMaxima)
							throw new Exception("El número designado no puede tener más de "+longitudMaxima.ToString()+" dígitos.");
						else
							this._NumeroDesignado=val;
					}
				}
			}
		}

		public object Electronica
		{
			get
			{
				// An unset flag reads as false, and that default is written back into the field.
				if(this.ELECTRONICA == null)
					ELECTRONICA = false;
				return this.ELECTRONICA;
			}
			set
			{
				try
				{
					// bool.Parse accepts "True" or "false" in any case with surrounding spaces,
					// and a bool argument round-trips through its own text. null, DBNull.Value
					// (empty text) and any other text end in the format message, because ToString
					// runs inside the try.
					this.ELECTRONICA=bool.Parse(value.ToString());
				}
				catch
				{
					throw new Exception("Error en el formato del tipo de factura, electrónica/no electrónica");
				}
			}
		}

		public object Fecha
		{
			get
			{
				if(this.FECHA==null)
					return System.DBNull.Value;
				else
					return this.FECHA;
			}
			set
			{
				// null clears the date, but empty text is rejected, so the invoice date can only
				// be cleared with null, DBNull.Value or "null".
				if(value==null)
					this.FECHA=System.DBNull.Value;
				else
				{
					if(value.Equals(""))
						throw new Exception("La fecha de la factura no puede estar vacía.");
					else
					{
						if(value==System.DBNull.Value|value.Equals("null"))
							this.FECHA=System.DBNull.Value;
						else
						{
							try
							{
								// DateTime.Parse reads the text with the current culture's
								// formats, and the result is kept as a DateTime, including any
								// time part the text carried.
								this.FECHA=DateTime.Parse(value.ToString());
							}
							catch
							{
								throw new Exception("La fecha de la factura debe estar en formato dd-mm-aaaa");
							}
						}
					}
				}
			}
		}

		public object Direccion
		{
			get
			{
				if(this.DIRECCION==null)
					return System.DBNull.Value;
				else
					return this.DIRECCION;
			}
			set
			{
				if(value==null)
					this.DIRECCION=System.DBNull.Value;
				else if(value.Equals("null")|value==System.DBNull.Value)
					this.DIRECCION=System.DBNull.Value;
				else
				{
					// Empty text is rejected rather than cleared. The 100-character cap is checked
					// before trimming, so padding counts: 98 letters plus three spaces fail even
					// though the trimmed text would fit.
					if(value.Equals(""))
						throw new Exception("La Direccion no puede estar vacía.");
					else
					{
						if(value.ToString().Length>100)
							throw new Exception("La Direccion no puede tener más de 100 carácteres");
						else
							this.DIRECCION=value.ToString().Trim();
					}
				}
			}
		}

		public object Comuna
		{
			get
			{
				if(this.COMUNA==null)
					return System.DBNull.Value;
				else
					return this.COMUNA;
			}
			set
			{
				if(value==null)
					this.COMUNA=System.DBNull.Value;
				else if(value.Equals("null")|value==System.DBNull.Value)
					this.COMUNA=System.DBNull.Value;
				else
				{
					// Same rules as Direccion, with a 50-character cap measured before trimming.
					if(value.Equals(""))
						throw new Exception("La Comuna de facturación no puede estar vacía.");
					else
					{
						if(value.ToString().Length>50)
							throw new Exception("La Comuna de facturación no puede tener más de 50 carácteres");
						else
							this.COMUNA=value.ToString().Trim();
					}
				}
			}
		}

		//INICIO 25/03/09
		public object TotalExento
		{
			get
			{
                if (this._TotalExento == null)
					return System.DBNull.Value;
				else
					return this._TotalExento;
			}
			set
			{
				// The DBNull test comes before the empty-text test, so DBNull.Value clears the
				// total while empty text throws. The value is kept as an Int64, so "0150" becomes
				// 150.
				int longitudMaxima=18;
				if(value==null)
                    this._TotalExento=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
                    this._TotalExento=System.DBNull.Value;
				else
				{
					if(value.ToString().Equals(""))
						throw new Exception("El total exento no puede estar vacío.");
					else if(value.ToString().Length>longitudMaxima)
						throw new Exception("El total exento no puede tener más de "+longitudMaxima.ToString()+" dígitos.");
					else
					{
						try
						{
							Int64 exento=Int64.Parse(value.ToString());
							if(exento<0)
								throw new Exception("El total exento no debe ser menor que cero.");
							else
								this._TotalExento=exento;
						}
						catch
						{
							throw new Exception("El total exento debe ser numérico y entero.");
						}
					}
				}
			}
		}
		//FIN 25/03/09

		public object Neto
		{
			get
			{
				if(this.NETO==null)
					return System.DBNull.Value;
				else
					return this.NETO;
			}
			set
			{
				// There is no length cap here; the Int64 range is the only limit, and text beyond
				// it fails the parse and reports the numeric message. The digits are stored back
				// as a string, so "0800" is kept as "800".
				if(value==null)
					this.NETO=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
					this.NETO=System.DBNull.Value;
				else
				{
					if(value.ToString().Equals(""))
						throw new Exception("El valor neto no puede estar vacío.");
					else
					{
						try
						{
							Int64 neto=Int64.Parse(value.ToString());
							if(neto<0)
								throw new Exception("El valor neto no debe ser menor que cero.");
							else
								this.NETO=neto.ToString();
						}
						catch
						{
							throw new Exception("El valor neto debe ser numerico.");
						}
					}
				}
			}
		}

		public object Iva
		{
			get
			{
				if(this.IVA==null)
					return System.DBNull.Value;
				else
					return this.IVA;
			}
			set
			{
				// Same conversion as Neto: a non-negative whole number kept as a string, with
				// empty text rejected.
				if(value==null)
					this.IVA=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
					this.IVA=System.DBNull.Value;
				else
				{
					if(value.ToString().Equals(""))
						throw new Exception("El IVA no puede estar vacío.");
					else
					{
						try
						{
							Int64 iva=Int64.Parse(value.ToString());
							if(iva<0)
								throw new Exception("El IVA no debe ser menor que cero.");
							else
								this.IVA=iva.ToString();
						}
						catch
						{
							throw new Exception("El IVA debe ser numerico.");
						}
					}
				}
			}
		}

		//INICIO 25/03/09
		public object IvaRetenido
		{
			get
			{
                if (this._IvaRetenido == null)
					return System.DBNull.Value;
				else
					return this._IvaRetenido;
			}
			set
			{
				// Empty text clears the field instead of failing. DBNull.Value has no branch of
				// its own, but its text is empty, so it lands in the empty-text branch. Values are
				// kept as Int64.
				int longitudMaxima=18;
				if(value==null)
                    this._IvaRetenido=System.DBNull.Value;
				else if(value.ToString().Equals("null"))
                    this._IvaRetenido=System.DBNull.Value;
				else if(value.ToString().Equals(""))
                    this._IvaRetenido=System.DBNull.Value;
				else
				{
					if(value.ToString().Length>longitudMaxima)
						throw new Exception("El IVA retenido no puede tener más de "+longitudMaxima.ToString()+" dígitos.");
					else
					{
						try
						{
							Int64 val=Int64.Parse(value.ToString());
							if(val<0)
								throw new Exception("El IVA retenido no debe ser menor que cero.");
							else
								this._IvaRetenido=val;
						}
						catch
						{
							throw new Exception("El IVA retenido debe ser numérico y entero.");
						}
					}
				}
			}
		}
		//FIN 25/03/09

		//INICIO 27/04/09
		public object AjusteIva
		{
			get
			{
				if(this.AJUSTE_IVA==null)
					return System.DBNull.Value;
				else
					return this.AJUSTE_IVA;
			}
			set
			{
				// Empty text and DBNull.Value both clear the adjustment.
				if(value==null)
					this.AJUSTE_IVA=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
					this.AJUSTE_IVA=System.DBNull.Value;
				else if(value.ToString().Equals(""))
					this.AJUSTE_IVA=System.DBNull.Value;
				else
				{
					try
					{
						// Int16.Parse limits the adjustment to -32768..32767, and unlike the other
						// amounts, negatives are accepted: "-3" is stored as the string "-3",
						// while "40000" overflows and reports the message below.
						int ajuste=Int16.Parse(value.ToString());
						this.AJUSTE_IVA=ajuste.ToString();
					}
					catch
					{
						throw new Exception("El ajuste del iva debe ser numérico, entero y menor a 32000");
					}
				}
			}
		}
		//FIN 27/04/09

		public object OtrosImpuestos
		{
			get
			{
				if(this.OTROS_IMPUESTOS==null)
					return System.DBNull.Value;
				else
					return this.OTROS_IMPUESTOS;
			}
			set
			{
				// Empty text sets the int 0 rather than DBNull.Value or a string. After assignment
				// this field may therefore hold an int, a string of digits or DBNull.Value, and
				// readers must not assume one type.
				if(value==null)
					this.OTROS_IMPUESTOS=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
					this.OTROS_IMPUESTOS=System.DBNull.Value;
				else if(value.ToString().Equals(""))
					this.OTROS_IMPUESTOS=0;
				else
				{
					try
					{
						Int64 impuestos=Int64.Parse(value.ToString());
						if(impuestos<0)
							throw new Exception("Otros Impuestos no debe ser menor que cero.");
						else
							this.OTROS_IMPUESTOS=impuestos.ToString();
					}
					catch
					{
						throw new Exception("Otros Impuestos debe ser numerico y entero.");
					}
				}
			}
		}

		public object OtrosImpuestosRecuperables
		{
			get
			{
				if(this.OTROS_IMPUESTOS_RECUPERABLES==null)
					return System.DBNull.Value;
				else
					return this.OTROS_IMPUESTOS_RECUPERABLES;
			}
			set
			{
				// Same rules as OtrosImpuestos, including the int 0 stored for empty text.
				if(value==null)
					this.OTROS_IMPUESTOS_RECUPERABLES=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
					this.OTROS_IMPUESTOS_RECUPERABLES=System.DBNull.Value;
				else if(value.ToString().Equals(""))
					this.OTROS_IMPUESTOS_RECUPERABLES=0;
				else
				{
					try
					{
						Int64 impuestos=Int64.Parse(value.ToString());
						if(impuestos<0)
							throw new Exception("Otros Impuestos Recuperables no debe ser menor que cero.");
						else
							this.OTROS_IMPUESTOS_RECUPERABLES=impuestos.ToString();
					}
					catch
					{
						throw new Exception("Otros Impuestos Recuperables debe ser numerico y entero.");
					}
				}
			}
		}

		public object Total
		{
			get
			{
				if(this.TOTAL==null)
					return System.DBNull.Value;
				else
					return this.TOTAL;
			}
			set
			{
				// Same conversion as Neto, with empty text rejected.
				if(value==null)
					this.TOTAL=System.DBNull.Value;
				else if(value.ToString().Equals("null")| value==System.DBNull.Value)
					this.TOTAL=System.DBNull.Value;
				else
				{
					if(value.ToString().Equals(""))
						throw new Exception("El total no puede estar vacío.");
					else
					{
						try
						{
							Int64 total=Int64.Parse(value.ToString());
							if(total<0)
								throw new Exception("El total no debe ser menor que cero.");
							else
								this.TOTAL=total.ToString();
						}
						catch
						{
							throw new Exception("El total debe ser numerico y entero.");
						}
					}
				}
			}
		}

		//INICIO 25/03/09
		public object Exenta
		{
			get
			{
				// Unset reads as false, and the default is saved into the field.
				if(this.EXENTA == null)
					EXENTA = false;
				return this.EXENTA;
			}
			set
			{
				// null resets the flag to false, whereas Vigente turns null into DBNull.Value and
				// Electronica rejects it. DBNull.Value has empty text and fails bool.Parse.
				if(value==null)
					this.EXENTA=false;
				else
				{
					try
					{
						this.EXENTA=bool.Parse(value.ToString());
					}
					catch
					{
						throw new Exception("El formato de exenta es incorrecto.");
					}
				}
			}
		}
		//FIN 25/03/09

		public object Observacion
		{
			get
			{
				if(this.OBSERVACION==null)
					return System.DBNull.Value;
				else
					return this.OBSERVACION;
			}
			set
			{
				// Empty text clears the note. The 200-character cap is checked on the untrimmed
				// text.
				if(value==null)
					this.OBSERVACION=System.DBNull.Value;
				else if(value.Equals("null")|value==System.DBNull.Value)
					this.OBSERVACION=System.DBNull.Value;
				else if(value.Equals(""))
					this.OBSERVACION=System.DBNull.Value;
				else
				{
					if(value.ToString().Length>200)
						throw new Exception("La observación no puede tener más de 200 carácteres");
					else
						this.OBSERVACION=value.ToString().Trim();
				}
			}
		}

		public object FormaPago
		{
			// Caches DBNull.Value in the field on first read; otherwise returns the enum value
			// stored by the setter.
			get { if (this._FormaPago == null) _FormaPago = System.DBNull.Value; return this._FormaPago; }
			set
			{
				string msjError = "La forma de pago no puede estar vacía.";
				string msjError2 = "La forma de pago no es un valor válido para Tipos.FormaPago.";
				// The test is true for null, DBNull.Value and the text "null" in any letter case.
				// The || short-circuits, so ToString is never called on null.
				if (!(value != null && value != System.DBNull.Value) || value.ToString().Equals("null", System.StringComparison.OrdinalIgnoreCase))
					this._FormaPago = System.DBNull.Value;
				else
				{
					// Blank text, including text made only of spaces, is rejected here, before the
					// lookup starts.
					if (value.ToString().Trim() == string.Empty) throw new Exception(msjError);
					try
					{
						string texto = value.ToString().Trim();
						// The lookup tries four ways in order and stops at the first that yields a
						// member: an already typed value, an integer that is a defined member
						// value, a member name ignoring case, then a Description attribute
						// ignoring case. For example, "credito" matches the member Credito by
						// name.
						object enumValor = null;

						// Caso 1: el valor ya viene tipado del tipo esperado
						if (value is dte.Tipos.FormaPago)
							enumValor = value;

						// Caso 2: viene numérico (p.ej. "1" o "2")
						if (enumValor == null)
						{
							int numeroEntero;

							// An integer that is not a defined value is not rejected yet; it
							// continues to the name and Description passes.
							if (int.TryParse(texto, out numeroEntero))
								if (Enum.IsDefined(typeof(dte.Tipos.FormaPago), numeroEntero))
									enumValor = Enum.ToObject(typeof(dte.Tipos.FormaPago), numeroEntero);
						}

						// Caso 3: parseo estándar por nombre del miembro (ignorando mayúsculas/minúsculas)
						if (enumValor == null)
						{
							foreach (dte.Tipos.FormaPago miembro in Enum.GetValues(typeof(dte.Tipos.FormaPago)))
							{
								if (string.Equals(miembro.ToString(), texto, System.StringComparison.OrdinalIgnoreCase))
								{
									enumValor = miembro;
									break;
								}
							}
						}

						// Caso 4: por Description (ignorando mayúsculas/minúsculas)
						if (enumValor == null)
						{
							foreach (dte.Tipos.FormaPago miembro in Enum.GetValues(typeof(dte.Tipos.FormaPago)))
							{
								// Reflection reads the field behind each enum member to find its
								// DescriptionAttribute. Members without one are skipped.
								var campo = typeof(dte.Tipos.FormaPago).GetField(miembro.ToString());

								if (campo != null)
								{
									var atributoDescripcion = (DescriptionAttribute)Attribute.GetCustomAttribute(campo, typeof(DescriptionAttribute));

									if (atributoDescripcion != null && string.Equals(atributoDescripcion.Description, texto, System.StringComparison.OrdinalIgnoreCase))
									{
										enumValor = miembro;
										break;
									}
								}
							}
						}

						// Validación final
						if (enumValor != null) this._FormaPago = (dte.Tipos.FormaPago)enumValor;
						else throw new Exception(msjError2);
					}
					catch (Exception ex)
					{
						// The setter's own messages are rethrown as they are; any other exception
						// is replaced by the invalid-value message.
						if (ex.Message == msjError2 || ex.Message == msjError) throw;
						else throw new Exception(msjError2);
					}
				}
			}
		}

		public object DiasCredito
		{
			get
			{
				// Caches DBNull.Value in the field on first read.
				if (this._DiasCredito == null)
					_DiasCredito = System.DBNull.Value;
				return _DiasCredito;
			}
			set
			{
				int longitudMaxima = 5;
				// null, DBNull.Value and "null" clear the days regardless of the payment form.
				if (value == null)
					this._DiasCredito = System.DBNull.Value;
				else if (value.ToString().Equals("null") || value == System.DBNull.Value)
					this._DiasCredito = System.DBNull.Value;
				else if (!Equals(FormaPago, dte.Tipos.FormaPago.Credito) && value.ToString() == string.Empty)
					this._DiasCredito = System.DBNull.Value;
				else
				{
					if (value.ToString() == string.Empty) throw new Exception("Los días de credito de una factura no puede estar vacío.");
					short val = 0;
					// Trimmed text must parse as a short and be non-negative, so the accepted
					// range is 0..32767. The value is stored widened to int, so " 30 " becomes 30.
					if (!Int16.TryParse(value.ToString().Trim(), out val))
						throw new Exception("Los días de credito de una factura debe ser numérico, entero y menor a 32000");
					else
					{
						if (val < 0)
							throw new Exception("Los días de credito de una factura no debe ser menor que cero.");
						else if (val.ToString().Length > longitudMaxima)
							throw new Exception("Los días de credito de una factura no puede tener más de " + longitudMaxima.ToString() + " dígitos.");
						else
							this._DiasCredito = (int)val;
					}
				}
			}
		}

		public object FechaVencimiento
		{
			get
			{
				if (_FechaVencimiento == null)
					_FechaVencimiento = System.DBNull.Value;
				return this._FechaVencimiento;
			}
			set
			{
                // Unlike Fecha, empty text clears the due date instead of failing.
                if (value == null)
					_FechaVencimiento = System.DBNull.Value;
				else if (value.ToString().Equals("null") || value == System.DBNull.Value)
					_FechaVencimiento = System.DBNull.Value;
				else if (value.ToString() == string.Empty)
					_FechaVencimiento = System.DBNull.Value;
				else
				{
					try
					{
						// Parsed with the current culture and kept as a DateTime.
						_FechaVencimiento = DateTime.Parse(value.ToString());
					}
					catch
					{
						throw new Exception("La fecha de vencimiento debe estar en formato dd-mm-aaaa");
					}
				}
			}
		}

		public object OrdenCompra
		{
			get
			{
				if(this.ORDEN_COMPRA==null)
					return System.DBNull.Value;
				else
					return this.ORDEN_COMPRA;
			}
			set
			{
				// Empty text clears the order number. Otherwise up to 20 characters, counted
				// before trimming, are kept as trimmed text; value.Equals("") only matches a
				// string, and other types are converted with ToString.
				if(value==null)
					this.ORDEN_COMPRA=System.DBNull.Value;
				else if(value.Equals("null")|value==System.DBNull.Value)
					this.ORDEN_COMPRA=System.DBNull.Value;
				else if(value.Equals(""))
					this.ORDEN_COMPRA=System.DBNull.Value;
				else
				{
					if(value.ToString().Length>20)
						throw new Exception("La orden de compra no puede tener más de 20 carácteres");
					else
						this.ORDEN_COMPRA=value.ToString().Trim();
				}
			}
		}

		public object FechaOC
		{
			get
			{
				if(this._FechaOC==null)
					this._FechaOC=System.DBNull.Value;
				return this._FechaOC;
			}
			set
			{
				// Empty text is tested before "null", and DBNull.Value's text is empty too, so
				// every blank or null form clears the date.
				if(value==null)
					this._FechaOC=System.DBNull.Value;
				else if(value.ToString()==string.Empty)
					this._FechaOC=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
					this._FechaOC=System.DBNull.Value;
				else
				{
					try
					{
						this._FechaOC=DateTime.Parse(value.ToString());
					}
					catch
					{
						throw new Exception("la fecha de la OC debe estar en formato dd-mm-aaaa");
					}
				}
			}
		}

		public object NotaPedido
		{
			get
			{
				if(this._NotaPedido==null)
					this._NotaPedido=System.DBNull.Value;
				return this._NotaPedido;
			}
			set
			{
				// Kept as trimmed text, not as a number. The 18-character cap counts the untrimmed
				// text.
				int longitudMaxima=18;
				if(value==null)
					this._NotaPedido=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
					this._NotaPedido=System.DBNull.Value;
				else if(value.ToString()==string.Empty)
					this._NotaPedido=System.DBNull.Value;
				else
				{
					if(value.ToString().Length>longitudMaxima)
						throw new Exception("La nota de pedido no puede tener más de "+longitudMaxima.ToString()+" carácteres");
					else
						this._NotaPedido=value.ToString().Trim();
				}
			}
		}

		public object FechaNotaPedido
		{
			get
			{
				if(this._FechaNotaPedido==null)
					this._FechaNotaPedido=System.DBNull.Value;
				return this._FechaNotaPedido;
			}
			set
			{
				// Same clearing and parsing rules as FechaOC.
				if(value==null)
					this._FechaNotaPedido=System.DBNull.Value;
				else if(value.ToString()==string.Empty)
					this._FechaNotaPedido=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
					this._FechaNotaPedido=System.DBNull.Value;
				else
				{
					try
					{
						this._FechaNotaPedido=DateTime.Parse(value.ToString());
					}
					catch
					{
						throw new Exception("La fecha de la nota de pedido debe estar en formato dd-mm-aaaa");
					}
				}
			}
		}

		public object FechaImpresion
		{
			get
			{
				if(this.FECHA_IMPRESION==null)
					return System.DBNull.Value;
				else
					return this.FECHA_IMPRESION;
			}
			set
			{
				// Empty text clears the print date, whereas Fecha rejects it.
				if(value==null)
					this.FECHA_IMPRESION=System.DBNull.Value;
				else
				{
					if(value.Equals(""))
						this.FECHA_IMPRESION=System.DBNull.Value;
					else
					{
						if(value==System.DBNull.Value|value.Equals("null"))
							this.FECHA_IMPRESION=System.DBNull.Value;
						else
						{
							try
							{
								this.FECHA_IMPRESION=DateTime.Parse(value.ToString());
							}
							catch
							{
								throw new Exception("La fecha de impresión de la factura debe estar en formato dd-mm-aaaa");
							}
						}
					}
				}
			}
		}

		public object DTE
		{
			get
			{
				// Both unset and DBNull.Value read as DBNull.Value.
				if(this._DTE == null || this._DTE == System.DBNull.Value)
					return System.DBNull.Value;
				else
				{
					// When the stored text lacks this exact ISO-8859-1 declaration, one is
					// prepended and written back into the field, so the field keeps the
					// declaration after the first read. The match is on the literal text, double
					// quotes included.
					if(!this._DTE.ToString().Contains("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>"))
						this._DTE = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>" + this._DTE.ToString();
					return this._DTE;
				}
			}
			set
			{
				if(value==null)
					this._DTE=System.DBNull.Value;
				else if(value.Equals("null")|value==System.DBNull.Value)
					this._DTE=System.DBNull.Value;
				else if(value.Equals(""))
					this._DTE=System.DBNull.Value;
				else
				{
					// PreserveWhitespace keeps the text's whitespace in OuterXml, and a null
					// XmlResolver stops the loader from fetching external resources such as a DTD.
					XmlDocument doc = new XmlDocument();
					doc.PreserveWhitespace = true;
					doc.XmlResolver = null;
					// Only the exact type XmlDocument, not a subclass, takes this path; the passed
					// document's own whitespace setting then applies. Text goes through LoadXml,
					// whose XmlException on malformed input reaches the caller unwrapped.
					if (value.GetType() == typeof(XmlDocument))
						doc = (XmlDocument)value;
					else
						doc.LoadXml(value.ToString());
					// Only the serialized text is kept, so later changes to a passed XmlDocument
					// do not affect the stored DTE.
					this._DTE = doc.OuterXml;
				}
			}
		}

		public object DTE_SinDeclaracion
		{
			get
			{
				// An unset DTE is an error only for an electronic invoice, and Electronica is
				// false by default. Otherwise the field becomes DBNull.Value, so the code below
				// has an object to call ToString on.
				if(this._DTE == null)
				{
					if((bool)this.Electronica)
						throw new Exception("Error al obtener el XML DTE, debe establecer el valor de DTE antes de continuar");
					else
						this._DTE = System.DBNull.Value;
				}
				
				// Strips the exact declaration text wherever it occurs and returns a string.
				// DBNull.Value has empty text and is returned as DBNull.Value. This reads the
				// field directly and never adds the declaration.
				if(this._DTE.ToString().Contains("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>"))
					return this._DTE.ToString().Replace("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>", "");
				else
					return this._DTE;
			}
		}

		public object TED
		{
			get
			{
				if(this._TED == null)
					return System.DBNull.Value;
				else
					return this._TED;
			}
			set
			{
				//INICIO: Asignacion del TED: Timbre Electronico o DD: Datos relevantes del DTE
				if (value == null)
					this._TED = System.DBNull.Value;
				else if (value.Equals("null") | value == System.DBNull.Value)
					this._TED = System.DBNull.Value;
				else if (value.Equals(""))
					this._TED = System.DBNull.Value;
				else
				{
					// The parse only proves the text is well-formed XML. XmlDocument arguments are
					// refused, and text that fails to load raises the not-XML message.
					try
					{
						XmlDocument doc = new XmlDocument();
						doc.PreserveWhitespace = true;
						doc.XmlResolver = null;
						if (value.GetType() == typeof(XmlDocument))
							throw new Exception("Error interno, se esperaba un valor de tipo string y se ha entregado un valor de tipo XmlDocument para la propiedad TED");
						else
							doc.LoadXml(value.ToString());
						// The original argument is stored, not doc.OuterXml, so the timbre keeps
						// its exact characters.
						this._TED = value;
					}
					catch { throw new Exception("El timbre electrónico no esta en formato XML."); }
				}
				//FIN: Asignacion del TED: Timbre Electronico o DD: Datos relevantes del DTE
			}
		}

		//INICIO 25/03/09
		public object CodEnvioDTE
		{
			get
			{
				// Caches DBNull.Value in the field on first read.
				if(this._CodEnvioDTE == null)
					_CodEnvioDTE = System.DBNull.Value;
				return this._CodEnvioDTE;
			}
			set
			{
				// null and empty text, which includes DBNull.Value, are ignored and leave the
				// current code in place; this setter offers no way to clear it.
				if(value !=null)
					if(value.ToString()!=string.Empty)//para ver que no este vacio la cadena
					{
						// The code is first assigned to a new Obj_EnvioDTE, so an exception from
						// that setter stops the assignment and the field keeps its previous value.
						// The stored value is the original argument, not anything read back from
						// that object.
						Obj_EnvioDTE objEnvio= new Obj_EnvioDTE();
						objEnvio.CodEnvioDTE=value;
						this._CodEnvioDTE=value;
					}
					
			}
		}
		
		
		public object TipoVenta
		{
			get
			{
				// Caches DBNull.Value in the field on first read.
				if(this._TipoVenta==null)
					this._TipoVenta=System.DBNull.Value;
				return _TipoVenta;
			}
			set
			{
				// Only one-digit codes pass the final length check, so the accepted range is 0..9.
				int longitudMaxima=1;
				if(value==null)
					this._TipoVenta=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
					this._TipoVenta=System.DBNull.Value;
				else if(value.ToString()==string.Empty)
					this._TipoVenta=System.DBNull.Value;
				else
				{
					// The description lookup may replace value. If it throws, the exception is
					// discarded and value stays as given, so plain codes and member names still
					// reach the checks below.
					try
					{
						// Busca la descripción en la enumeración del dte.
						value = dte.Tipos.GetValueFromDescription<dte.Tipos.TipoTransaccionVenta>(value.ToString());
					}
					catch
					{}
					// Enum.IsDefined with a string tests member names only, so a numeric text such
					// as "1" goes to the else branch.
					if(System.Enum.IsDefined(typeof(dte.Tipos.TipoTransaccionVenta), value.ToString())) // hace referencia al valor del dte
					{
						// A matched member is reduced to its numeric code, as text.
						value = ((int)((dte.Tipos.TipoTransaccionVenta)value)).ToString();
					}
					else // si no, valida el valor como código numérico
					{
						int codigo;
						if (int.TryParse(value.ToString(), out codigo))
						{
							// Casting an undefined integer to the enum gives back its digits from
							// ToString, which are never a member name, so undefined codes are
							// rejected. A defined code yields its name and passes.
							if (!System.Enum.IsDefined(typeof(dte.Tipos.TipoTransaccionVenta), ((dte.Tipos.TipoTransaccionVenta)codigo).ToString()))
								throw new Exception("El tipo de venta no corresponde a ninguno de los códigos disponibles");
						}
						else
							throw new Exception("El valor de El tipo de venta proporcionado no es numérico");
					}
					short cod=0;
					// Digit text reaches this point from both branches. For example, a member
					// whose value is 3 becomes "3", parses, passes the one-digit check and is
					// stored as the int 3; a code of 10 fails the length check.
					if(!short.TryParse(value.ToString().Trim(), out cod))
						throw new Exception("El tipo de venta debe ser numérico, entero y menor a 32000");
					else
					{
						if(cod<0)
							throw new Exception("El tipo de venta no debe ser menor que cero.");
						else if(cod.ToString().Length>longitudMaxima)
							throw new Exception("El tipo de venta no puede tener más de "+longitudMaxima.ToString()+" dígitos.");
						else
							this._TipoVenta=(int)cod;
					}
				}
			}
		}

		public object IndicadorServicio
		{
			get
			{
				// Caches DBNull.Value in the field on first read.
				if(this._IndicadorServicio==null)
					this._IndicadorServicio=System.DBNull.Value;
				return this._IndicadorServicio;
			}
			set
			{
				int longitudMaxima=1;
				// null, DBNull.Value, "null", empty text and the exact text "0" all clear the
				// indicator. Other text must parse as a non-negative short with a single digit and
				// is kept as an int.
				if(value==null)
					this._IndicadorServicio=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
					this._IndicadorServicio=System.DBNull.Value;
				else if(value.ToString()==string.Empty||value.ToString()=="0")
					this._IndicadorServicio=System.DBNull.Value;
				else
				{
					short cod=0;
					if(!Int16.TryParse(value.ToString().Trim(), out cod))
						throw new Exception("El indicador de servicio debe ser numérico, entero y menor a 32000");
					else
					{
						if(cod<0)
							throw new Exception("El indicador de servicio no debe ser menor que cero.");
						else if(cod.ToString().Length>longitudMaxima)
							throw new Exception("El indicador de servicio no puede tener más de "+longitudMaxima.ToString()+" dígitos.");
						else
							this._IndicadorServicio=(int)cod;
					}
				}
			}
		}

		//INICIO 01-12-10
		public object TipoDespacho
		{
			get
			{
				// Caches DBNull.Value in the field on first read.
				if (this._TipoDespacho == null)
					this._TipoDespacho = System.DBNull.Value;
				return this._TipoDespacho;
			}
			set
			{
				string msjError2 = "El tipo de despacho no es un valor válido para Tipos.TipoDespacho.";
				// Blank or null-like input clears the type instead of failing, unlike FormaPago.
				if (!(value != null && value != System.DBNull.Value) || value.ToString().Equals("null", System.StringComparison.OrdinalIgnoreCase))
					this._TipoDespacho = System.DBNull.Value;
				else if (value.ToString().Trim() == string.Empty)
					this._TipoDespacho = System.DBNull.Value;
				else
				{
					try
					{
						string texto = value.ToString().Trim();
						// Same four-step lookup as FormaPago: typed value, defined integer, member
						// name ignoring case, then Description ignoring case.
						object enumValor = null;

						// Caso 1: el valor ya viene tipado del tipo esperado
						if (value is dte.Tipos.TipoDespacho)
							enumValor = value;

						// Caso 2: viene numérico (p.ej. "1" o "2")
						if (enumValor == null)
						{
							int numeroEntero;

							if (int.TryParse(texto, out numeroEntero))
								if (Enum.IsDefined(typeof(dte.Tipos.TipoDespacho), numeroEntero))
									enumValor = Enum.ToObject(typeof(dte.Tipos.TipoDespacho), numeroEntero);
						}

						// Caso 3: parseo estándar por nombre del miembro (ignorando mayúsculas/minúsculas)
						if (enumValor == null)
						{
							foreach (dte.Tipos.TipoDespacho miembro in Enum.GetValues(typeof(dte.Tipos.TipoDespacho)))
							{
								if (string.Equals(miembro.ToString(), texto, System.StringComparison.OrdinalIgnoreCase))
								{
									enumValor = miembro;
									break;
								}
							}
						}

						// Caso 4: por Description (ignorando mayúsculas/minúsculas)
						if (enumValor == null)
						{
							foreach (dte.Tipos.TipoDespacho miembro in Enum.GetValues(typeof(dte.Tipos.TipoDespacho)))
							{
								var campo = typeof(dte.Tipos.TipoDespacho).GetField(miembro.ToString());

								if (campo != null)
								{
									var atributoDescripcion = (DescriptionAttribute)Attribute.GetCustomAttribute(campo, typeof(DescriptionAttribute));

									if (atributoDescripcion != null && string.Equals(atributoDescripcion.Description, texto, System.StringComparison.OrdinalIgnoreCase))
									{
										enumValor = miembro;
										break;
									}
								}
							}
						}

						// Validación final
						if (enumValor != null) this._TipoDespacho = (dte.Tipos.TipoDespacho)enumValor;
						else throw new Exception(msjError2);
					}
					catch (Exception ex)
					{
						// Any exception other than the invalid-value message is replaced by it.
						if (ex.Message == msjError2) throw;
						else throw new Exception(msjError2);
					}
				}
			} 
		}
		//FIN 01-12-10

		public object RutTransportista
		{
			get
			{
				if(this._RutTransportista==null)
					this._RutTransportista=System.DBNull.Value;
				return this._RutTransportista;
			}
			// If TipoDespacho was never assigned, the field is null, which passes the DBNull test,
			// and Convert.ToInt32 turns null into 0, so the comparison is made against 0. Assign
			// TipoDespacho before this setter for its value to count.
			set
			{
				// The checks run in this order. First, null-like values clear the field. Next, the
				// two glosa texts (the name of OrigenPropiedadDestino or the description of
				// DevolucionEnvases) clear it, and so does a BodegadelClienteSucursal despacho,
				// whatever was given. Only after that is the text required, capped at 15
				// characters, checked by S_Rut.Validar and stored through FormatearRut.
				int longitudMaxima=15;
				S_Rut validadorRut=new S_Rut();
				if(value==null)
                    this._RutTransportista=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
                    this._RutTransportista=System.DBNull.Value;
				else if(value.ToString()==dte.Tipos.GlosaTransporte.OrigenPropiedadDestino.ToString() || value.ToString() == dte.Tipos.GetDescription(dte.Tipos.GlosaTransporte.DevolucionEnvases))
					this._RutTransportista = System.DBNull.Value;
				else if(this._TipoDespacho!=System.DBNull.Value && System.Convert.ToInt32(this._TipoDespacho)==(int)dte.Tipos.TipoDespacho.BodegadelClienteSucursal)
					this._RutTransportista = System.DBNull.Value;
				else{
					// The length cap and Validar see the untrimmed text, while FormatearRut
					// receives the trimmed text.
					if(value.ToString()==string.Empty)
						throw new Exception("El Rut del transportista no puede estar vacío.");
					else if(value.ToString().Length>longitudMaxima)
						throw new Exception("El Rut del transportista no puede tener más de "+longitudMaxima.ToString()+" carácteres");
					else if(!validadorRut.Validar(value.ToString()))
						throw new Exception("El Rut del transportista es incorrecto.");
					else
                        this._RutTransportista=Util.Utilidades.FormatearRut(value.ToString().Trim());
				}
			}
		}

		public object Chofer
		{
			get
			{
				if(this._Chofer==null)
					this._Chofer=System.DBNull.Value;
				return this._Chofer;
			}
			set
			{
				// Same clearing rules as RutTransportista. Otherwise a name is required, of up to
				// 30 characters counted before trimming.
				int longitudMaxima=30;
				if(value==null)
					this._Chofer=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
					this._Chofer=System.DBNull.Value;
				else if(value.ToString()==dte.Tipos.GlosaTransporte.OrigenPropiedadDestino.ToString() || value.ToString() == dte.Tipos.GetDescription(dte.Tipos.GlosaTransporte.DevolucionEnvases))
					this._Chofer = System.DBNull.Value;
				else if(this._TipoDespacho!=System.DBNull.Value && System.Convert.ToInt32(this._TipoDespacho)==(int)dte.Tipos.TipoDespacho.BodegadelClienteSucursal)
					this._Chofer = System.DBNull.Value;
				else{
					if(value.ToString()==string.Empty)
						throw new Exception("El nombre del chofer no puede estar vacío.");
					else if(value.ToString().Length>longitudMaxima)
						throw new Exception("El nombre del chofer no puede tener más de "+longitudMaxima.ToString()+" carácteres");
					else
						this._Chofer=value.ToString().Trim();
				}
			}
		}

		public object RutChofer
		{
			get
			{
				if(this._RutChofer==null)
					this._RutChofer=System.DBNull.Value;
				return this._RutChofer;
			}
			set
			{
				// Same sequence as RutTransportista, with the same 15-character cap and validator.
				int longitudMaxima=15;
				S_Rut validadorRut=new S_Rut();
				if(value==null)
                    this._RutChofer=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
                    this._RutChofer=System.DBNull.Value;
				else if(value.ToString()==dte.Tipos.GlosaTransporte.OrigenPropiedadDestino.ToString() || value.ToString() == dte.Tipos.GetDescription(dte.Tipos.GlosaTransporte.DevolucionEnvases))
					this._RutChofer = System.DBNull.Value;
				else if(this._TipoDespacho!=System.DBNull.Value && System.Convert.ToInt32(this._TipoDespacho)==(int)dte.Tipos.TipoDespacho.BodegadelClienteSucursal)
					this._RutChofer = System.DBNull.Value;
				else{
					if(value.ToString()==string.Empty)
						throw new Exception("El Rut del chofer no puede estar vacío.");
					else if(value.ToString().Length>longitudMaxima)
						throw new Exception("El Rut del chofer no puede tener más de "+longitudMaxima.ToString()+" carácteres");
					else if(!validadorRut.Validar(value.ToString()))
						throw new Exception("El Rut del chofer es incorrecto.");
					else
                        this._RutChofer=Util.Utilidades.FormatearRut(value.ToString().Trim());
				}
			}
		}

		public object Patente
		{
			get
			{
				if(this._Patente==null)
					this._Patente=System.DBNull.Value;
				return this._Patente;
			}
			set
			{
				// Unlike the other transport fields, the two glosa texts are stored as given
				// rather than cleared. Because they are tested before the despacho type, they are
				// kept even for BodegadelClienteSucursal. Any other value is cleared by that
				// despacho type, and empty text is otherwise rejected.
				int longitudMaxima=8;
				if(value==null)
                    this._Patente=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
                    this._Patente=System.DBNull.Value;
					
				else if (value.ToString() == dte.Tipos.GlosaTransporte.OrigenPropiedadDestino.ToString())
                    this._Patente = value;
                else if (value.ToString() == dte.Tipos.GetDescription(dte.Tipos.GlosaTransporte.DevolucionEnvases))
                    this._Patente = value;
				else if(this._TipoDespacho!=System.DBNull.Value && System.Convert.ToInt32(this._TipoDespacho)==(int)dte.Tipos.TipoDespacho.BodegadelClienteSucursal)
					this._Patente = System.DBNull.Value;
				else{
					if(value.ToString()==string.Empty)
						throw new Exception("La patente del transporte no puede estar vacía.");
					else if(value.ToString().Length>longitudMaxima)
						throw new Exception("La patente del transporte no puede tener más de "+longitudMaxima.ToString()+" carácteres");
					else
						this._Patente=value.ToString().Trim();
				}
			}
		}

		public object PatenteCarro
		{
			get
			{
				if(this._PatenteCarro==null)
					this._PatenteCarro=System.DBNull.Value;
				return this._PatenteCarro;
			}
			set
			{
				// Optional: empty text clears it before the glosa and despacho tests. Glosa texts
				// are kept as given, as in Patente, and other text of up to 8 characters is
				// trimmed.
				int longitudMaxima=8;
				if(value==null)
                    this._PatenteCarro=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
                    this._PatenteCarro=System.DBNull.Value;
				else if(value.ToString()==string.Empty)
                    this._PatenteCarro=System.DBNull.Value;
				else if (value.ToString() == dte.Tipos.GlosaTransporte.OrigenPropiedadDestino.ToString())
                        this._PatenteCarro = value;
                else if (value.ToString() == dte.Tipos.GetDescription(dte.Tipos.GlosaTransporte.DevolucionEnvases))
                    this._PatenteCarro = value;
				else if(this._TipoDespacho!=System.DBNull.Value && System.Convert.ToInt32(this._TipoDespacho)==(int)dte.Tipos.TipoDespacho.BodegadelClienteSucursal)
					this._PatenteCarro = System.DBNull.Value;
				else{
					if(value.ToString().Length>longitudMaxima)
						throw new Exception("La patente del carro no puede tener más de "+longitudMaxima.ToString()+" carácteres");
					else
						this._PatenteCarro=value.ToString().Trim();
				}
			}
		}

		public object FechaSalida
		{
			get
			{
				if(this._FechaSalida==null)
					this._FechaSalida=System.DBNull.Value;
				return this._FechaSalida;
			}
			set
			{
				// Glosa texts and a BodegadelClienteSucursal despacho clear the date. Otherwise
				// empty text is rejected, and other text is parsed with the current culture into a
				// DateTime.
				if(value==null)
                    this._FechaSalida=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
                    this._FechaSalida=System.DBNull.Value;
				else if(value.ToString()==dte.Tipos.GlosaTransporte.OrigenPropiedadDestino.ToString() || value.ToString() == dte.Tipos.GetDescription(dte.Tipos.GlosaTransporte.DevolucionEnvases))
					this._FechaSalida = System.DBNull.Value;
				else if(this._TipoDespacho!=System.DBNull.Value && System.Convert.ToInt32(this._TipoDespacho)==(int)dte.Tipos.TipoDespacho.BodegadelClienteSucursal)
					this._FechaSalida = System.DBNull.Value;
				else{
					if(value.ToString()==string.Empty)
						throw new Exception("La fecha de salida del transporte no puede estar vacía.");
					else
					{
						try
						{
							this._FechaSalida=DateTime.Parse(value.ToString());
						}
						catch
						{
							throw new Exception("La fecha de salida del transporte debe estar en formato dd-mm-aaaa");
						}
					}
				}
			}
		}

		public object FechaLlegada
		{
			get
			{
				if(this._FechaLlegada==null)
					this._FechaLlegada=System.DBNull.Value;
				return this._FechaLlegada;
			}
			set
			{
				// Same rules as FechaSalida.
				if(value==null)
					this._FechaLlegada=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
					this._FechaLlegada=System.DBNull.Value;
				else if(value.ToString()==dte.Tipos.GlosaTransporte.OrigenPropiedadDestino.ToString() || value.ToString() == dte.Tipos.GetDescription(dte.Tipos.GlosaTransporte.DevolucionEnvases))
					this._FechaLlegada = System.DBNull.Value;
				else if(this._TipoDespacho!=System.DBNull.Value && System.Convert.ToInt32(this._TipoDespacho)==(int)dte.Tipos.TipoDespacho.BodegadelClienteSucursal)
					this._FechaLlegada = System.DBNull.Value;
				else{
					if(value.ToString()==string.Empty)
						throw new Exception("La fecha de llegada del transporte no puede estar vacía.");
					else
					{
						try
						{
							this._FechaLlegada=DateTime.Parse(value.ToString());
						}
						catch
						{
							throw new Exception("La fecha de llegada del transporte debe estar en formato dd-mm-aaaa");
						}
					}
				}
			}
		}

		public object Vigente
		{
			get
			{
				// There is no default: unset reads as DBNull.Value, unlike Electronica and Exenta,
				// which default to false.
				if(this.VIGENTE==null)
					return System.DBNull.Value;
				else
					return this.VIGENTE;
			}
			set
			{
				// null clears the flag. DBNull.Value has empty text, which bool.Parse rejects, so
				// it raises the format message.
				if(value==null)
					this.VIGENTE=System.DBNull.Value;
				else
				{
					try
					{
						this.VIGENTE=bool.Parse(value.ToString());
					}
					catch
					{
						throw new Exception("El formato de la vigencia es incorrecto.");
					}
				}
			}
		}

		public object CodProducto
		{
			get
			{
				if(this._CodProducto==null)
					this._CodProducto=System.DBNull.Value;
				return this._CodProducto;
			}
			set
			{
				// Blank and null-like input clear the code. Anything else is checked by assigning
				// it to a new Obj_Producto, and whatever that object's getter returns is stored.
				if(value == null)
					this._CodProducto=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
					this._CodProducto=System.DBNull.Value;
				else if(value.ToString()==string.Empty)
					this._CodProducto=System.DBNull.Value;
				else
				{
					Obj_Producto objProd = new Obj_Producto();
					objProd.CodProducto = value; //Si no existe dara el error
					this._CodProducto=objProd.CodProducto;
				}
			}
		}

		public object Descripcion
		{
			get
			{
				if(this.DESCRIPCION==null)
					return System.DBNull.Value;
				else
					return this.DESCRIPCION;
			}
			set
			{
				// Empty text is rejected; up to 100 characters are allowed, counted before
				// trimming.
				if(value==null)
					this.DESCRIPCION=System.DBNull.Value;
				else if(value.Equals("null")|value==System.DBNull.Value)
					this.DESCRIPCION=System.DBNull.Value;
				else
				{
					if(value.Equals(""))
						throw new Exception("La descripción del detalle de la factura no puede estar vacía.");
					else
					{
						if(value.ToString().Length>100)
							throw new Exception("La descripción del detalle de la factura no puede tener más de 100 carácteres");
						else
							this.DESCRIPCION=value.ToString().Trim();
					}
				}
			}
		}

		
		public object Cantidad
		{
			get
			{
				if(this.CANTIDAD==null)
					return System.DBNull.Value;
				else
					return this.CANTIDAD;
			}
			set
			{
				// The limits are 8 integer digits and 2 decimals, counted on the text after '.'
				// has been replaced by the separator.
				int totalIzquierda=0;
				int totalDerecha=0;
				int maxIzquierda=8;
				int maxDerecha=2;
				//INICIO: Textos para el MasterEditor
				string campoVacio="La cantidad no puede estar vacía.";
				string campoIzquierda="La cantidad no puede tener más de "+maxIzquierda.ToString()+" enteros.";
				string campoDerecha="La cantidad no puede tener más de "+maxDerecha.ToString()+" decimales";
				string campoNumerico="La cantidad debe ser numerica.";
				//FIN: Textos para el MasterEditor

				if(value!=null && value!=System.DBNull.Value)
					value = value.ToString().Replace(".", separador);

				// Splitting happens before the null checks: null is treated as empty text and
				// DBNull.Value gives its empty text, and both still reach their clearing branches
				// below. With separador ",", "1234.5" becomes "1234,5", whose parts give 4 and 1
				// digits and pass.
				string[] partes=(value==null ? string.Empty : value.ToString()).Split(separador.ToCharArray());
				if(partes.GetLength(0)>0)
					totalIzquierda=partes[0].Length;
				if(partes.GetLength(0)>1)
					totalDerecha=partes[1].Length;

				if(value==null)
					this.CANTIDAD=System.DBNull.Value;
				else if(value.ToString().Equals("null") |value==System.DBNull.Value)
					this.CANTIDAD=System.DBNull.Value;
				else
				{
					// A minus sign counts as an integer character, so "-12345678" has 9 characters
					// before the separator and is rejected. Negative values that fit are not
					// refused here.
					if(value.ToString().Equals(""))
						throw new Exception(campoVacio);
					else if(totalIzquierda>maxIzquierda)
						throw new Exception(campoIzquierda);
					else if(totalDerecha>maxDerecha)
						throw new Exception(campoDerecha);
					else
					{
						try
						{
							// decimal.Parse reads the normalized text with the current culture.
							// Only a FormatException is mapped to the numeric message.
							this.CANTIDAD=decimal.Parse(value.ToString());
						}
						catch(FormatException)
						{
							throw new Exception(campoNumerico);
						}
					}
				}
			}
		}

		public object PrecioUnitarioNeto
		{
			get
			{
				if(this._PrecioUnitarioNeto==null)
					this._PrecioUnitarioNeto=System.DBNull.Value;
				return this._PrecioUnitarioNeto;
			}
			set
			{
				int totalIzquierda=0;
				int totalDerecha=0;
				int maxIzquierda=12;
				int maxDerecha=4;
				//INICIO: Textos para el MasterEditor
				string campoVacio="El precio unitario neto no puede estar vacío.";
				string campoIzquierda="El precio unitario neto no puede tener más de "+maxIzquierda.ToString()+" enteros.";
				string campoDerecha="El precio unitario neto no puede tener más de "+maxDerecha.ToString()+" decimales";
				string campoNumerico="El precio unitario neto debe ser numérico.";
				//FIN: Textos para el MasterEditor
				if(value==null)
					this._PrecioUnitarioNeto=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
					this._PrecioUnitarioNeto=System.DBNull.Value;
				else
				{
					if(value.ToString()==string.Empty)
						throw new Exception(campoVacio);
					else
					{
						string signo=string.Empty;
						// A leading minus is set aside and every hyphen is removed. Then each
						// non-digit character becomes the separator, so '.', ',' or a space all
						// mark the decimal point, and the sign is put back only for parsing. With
						// separador ",", "-12.3456" becomes "12,3456", counts 2 and 4, and
						// "-12,3456" is parsed.
						if(value.ToString().StartsWith("-"))
						{
							value=value.ToString().Replace("-","");
							signo="-";
						}
						value = System.Text.RegularExpressions.Regex.Replace(value.ToString(),@"\D",this.separador);

						string[] partes=value.ToString().Split(this.separador.ToCharArray());
						if(partes.GetLength(0)>0)
							totalIzquierda=partes[0].Length;
						if(partes.GetLength(0)>1) totalDerecha=partes[1].Length;

						// Only the first two parts are counted. With more than one non-digit
						// character, the remaining parts are left for decimal.Parse to accept or
						// refuse.
						if(totalIzquierda>maxIzquierda)
							throw new Exception(campoIzquierda);
						else if(totalDerecha>maxDerecha)
							throw new Exception(campoDerecha);
						else
						{
							try
							{
								// Negative unit prices are kept, unlike PrecioReferencia and
								// CantidadReferencia.
								decimal val=decimal.Parse(signo+value.ToString());
								this._PrecioUnitarioNeto=val;
							}
							catch(FormatException)
							{
								throw new Exception(campoNumerico);
							}
						}
					}
				}
			}
		}

		public object Tamano
		{
			get
			{
				if(this._Tamano==null)
					this._Tamano=System.DBNull.Value;
				return this._Tamano;
			}
			set
			{
				// All validation is delegated: the value is set on a new Obj_Producto and read
				// back, so null and blank input are handled by that class.
				Obj_Producto objProducto=new Obj_Producto();
				objProducto.Tamano=value; //Si el tamano es incorrecto, dara el error
				this._Tamano=objProducto.Tamano;
			}
		}

		public object UnidadMedida
		{
			get
			{
				if(this._UnidadMedida==null)
					this._UnidadMedida=System.DBNull.Value;
				return this._UnidadMedida;
			}
			set
			{
				// Delegates to Obj_Producto in the same way as Tamano.
				Obj_Producto objProducto=new Obj_Producto();
				objProducto.UnidadMedida=value; //Si la unidadMedida es incorrecta, dara el error
				this._UnidadMedida=objProducto.UnidadMedida;
			}
		}

		public object UnidadMedidaReferencia
		{
			get
			{
				if(this._UnidadMedidaReferencia==null)
					this._UnidadMedidaReferencia=System.DBNull.Value;
				return this._UnidadMedidaReferencia;
			}
			set
			{
				// Optional text of up to 20 characters, counted before trimming; blank or
				// null-like input clears it.
				int longitudMaxima=20;
				if(value==null)
                    this._UnidadMedidaReferencia=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
                    this._UnidadMedidaReferencia=System.DBNull.Value;
				else if(value.ToString()==string.Empty)
                    this._UnidadMedidaReferencia=System.DBNull.Value;
				else
				{
					if(value.ToString().Length>longitudMaxima)
						throw new Exception("La unidad de medida de referencia no puede tener más de "+longitudMaxima.ToString()+" carácteres");
					else
                        this._UnidadMedidaReferencia=value.ToString().Trim();
				}
			}
		}

		public object CantidadReferencia
		{
			get
			{
				if(this._CantidadReferencia==null)
					this._CantidadReferencia=System.DBNull.Value;
				return this._CantidadReferencia;
			}
			set
			{
				// Same normalization as PrecioUnitarioNeto, with 8 integer and 2 decimal digits,
				// but blank input clears the value and negatives are refused after the sign is
				// restored.
				int totalIzquierda=0;
				int totalDerecha=0;
				int maxIzquierda=8;
				int maxDerecha=2;
				//INICIO: Textos para el MasterEditor
				string campoIzquierda="La cantidad de referencia no puede tener más de "+maxIzquierda.ToString()+" enteros.";
				string campoDerecha="La cantidad de referencia no puede tener más de "+maxDerecha.ToString()+" decimales";
				string campoNumerico="La cantidad de referencia debe ser numérica.";
				string campoNegativo="La cantidad de referencia no puede ser menor que cero.";
				//FIN: Textos para el MasterEditor

				if(value==null)
                    this._CantidadReferencia=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
                    this._CantidadReferencia=System.DBNull.Value;
				else if(value.ToString()==string.Empty)
                    this._CantidadReferencia=System.DBNull.Value;
				else
				{
					string signo=string.Empty;
					if(value.ToString().StartsWith("-"))
					{
						value=value.ToString().Replace("-","");
						signo="-";
					}
					value = System.Text.RegularExpressions.Regex.Replace(value.ToString(),@"\D",this.separador);

					string[] partes=value.ToString().Split(this.separador.ToCharArray());
					if(partes.GetLength(0)>0)
						totalIzquierda=partes[0].Length;
					if(partes.GetLength(0)>1) totalDerecha=partes[1].Length;

					if(totalIzquierda>maxIzquierda)
						throw new Exception(campoIzquierda);
					else if(totalDerecha>maxDerecha)
						throw new Exception(campoDerecha);
					else
					{
						try
						{
							decimal val=decimal.Parse(signo+value.ToString());
							// The negative-value exception is not a FormatException, so it passes
							// the catch unchanged. With separador ",", "-1.5" becomes "1,5" with
							// sign "-", parses to -1.5 and is refused.
							if(val<0)
								throw new Exception(campoNegativo);
							else
                                this._CantidadReferencia=val;
						}
						catch(FormatException)
						{
							throw new Exception(campoNumerico);
						}
					}
				}
			}
		}

		public object PrecioReferencia
		{
			get
			{
				if(this._PrecioReferencia==null)
					this._PrecioReferencia=System.DBNull.Value;
				return this._PrecioReferencia;
			}
			set
			{
				int totalIzquierda=0;
				int totalDerecha=0;
				// Same rules as CantidadReferencia, with 12 integer and 4 decimal digits.
				int maxIzquierda=12;
				int maxDerecha=4;
				//INICIO: Textos para el MasterEditor
				string campoIzquierda="El precio de referencia no puede tener más de "+maxIzquierda.ToString()+" enteros.";
				string campoDerecha="El precio de referencia no puede tener más de "+maxDerecha.ToString()+" decimales";
				string campoNumerico="El precio de referencia debe ser numérico.";
				string campoNegativo="El precio de referencia no puede ser menor que cero.";
				//FIN: Textos para el MasterEditor
				if(value==null)
                    this._PrecioReferencia=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
                    this._PrecioReferencia=System.DBNull.Value;
				else if(value.ToString()==string.Empty)
                    this._PrecioReferencia=System.DBNull.Value;
				else
				{
					string signo=string.Empty;
					if(value.ToString().StartsWith("-"))
					{
						value=value.ToString().Replace("-","");
						signo="-";
					}
					value=System.Text.RegularExpressions.Regex.Replace(value.ToString(),@"\D",this.separador);

					string[] partes=value.ToString().Split(this.separador.ToCharArray());
					if(partes.GetLength(0)>0)
						totalIzquierda=partes[0].Length;
					if(partes.GetLength(0)>1) totalDerecha=partes[1].Length;

					if(totalIzquierda>maxIzquierda)
						throw new Exception(campoIzquierda);
					else if(totalDerecha>maxDerecha)
						throw new Exception(campoDerecha);
					else
					{
						try
						{
							decimal val=decimal.Parse(signo+value.ToString());
							if(val<0)
								throw new Exception(campoNegativo);
							else
                                this._PrecioReferencia=val;
						}
						catch(FormatException)
						{
							throw new Exception(campoNumerico);
						}
					}
				}
			}
		}

		//INICIO 25/03/09
		public object DetalleExento
		{
			get
			{
				if(this._DetalleExento==null)
					return System.DBNull.Value;
				else
					return this._DetalleExento;
			}
			set
			{
				// null clears the flag. Anything else must be bool text, and DBNull.Value fails
				// because its text is empty.
				if(value==null)
					this._DetalleExento=System.DBNull.Value;
				else
				{
					try
					{
						this._DetalleExento=bool.Parse(value.ToString());
					}
					catch
					{
						throw new Exception("El formato de la exención del item la factura es incorrecto.");
					}
				}
			}
		}
		//FIN 25/03/09

        internal DataTable getDTDetalleFactura()
        {
            // Builds a new, empty table with the nineteen-column layout for invoice detail rows.
            // Columns are added without a type, so each holds strings, and the table is not
            // assigned to DetalleFactura.
            DataTable dt = new DataTable();
            dt.Columns.Add("Código Guía");
            dt.Columns.Add("Tipo Documento");
            dt.Columns.Add("Número Guía");
            dt.Columns.Add("Fecha Guía");
            dt.Columns.Add("Código Cliente");
            dt.Columns.Add("Código Sucursal");
            dt.Columns.Add("Código Punto");
            dt.Columns.Add("Rut Cliente");
            dt.Columns.Add("Código Producto");
            dt.Columns.Add("Descripción");
            dt.Columns.Add("Cantidad");
            dt.Columns.Add("Precio Neto");
            dt.Columns.Add("Exento");
            dt.Columns.Add("Tamaño");
            dt.Columns.Add("Unidad Medida");
            dt.Columns.Add("Unidad Referencia");
            dt.Columns.Add("Cantidad Referencia");
            dt.Columns.Add("Precio Referencia");
            dt.Columns.Add("SubTotal");
            return dt;
        }

		internal DataTable DetalleFactura
		{
			get
			{
				// A missing table is replaced by a new empty DataTable without columns, not by the
				// layout from getDTDetalleFactura.
				if(this._DetalleFactura==null)
					this._DetalleFactura=new DataTable();
				return this._DetalleFactura;
			}
			set
			{
				// The reference is stored as given; assigning null makes the next read create an
				// empty table.
				this._DetalleFactura=value;
			}
		}

		//INICIO 14/03/09
		public object CodCesion
		{
			get
			{
				if(this._CodCesion==null)
					this._CodCesion=System.DBNull.Value;
				return this._CodCesion;
			}
			set
			{
				int totalIzquierda=0;
				int totalDerecha=0;
				// maxDerecha is 0, so any digits after a non-digit character are refused: "125.0"
				// has one decimal digit and fails, while "125" is kept as the decimal 125.
				int maxIzquierda=18;
				int maxDerecha=0;
				//INICIO: Textos para el MasterEditor
				string campoVacio="El código de la cesión no puede estar vacío.";
				string campoIzquierda="El código de la cesión no puede tener más de "+maxIzquierda.ToString()+" enteros.";
				string campoDerecha="El código de la cesión no puede tener más de "+maxDerecha.ToString()+" decimales";
				string campoNumerico="El código de la cesión debe ser numérico.";
				string campoNegativo="El código de la cesión no puede ser menor que cero.";
				//FIN: Textos para el MasterEditor
				if(value==null)
                    this._CodCesion=System.DBNull.Value;
				else if(value.ToString().Equals("null")|value==System.DBNull.Value)
                    this._CodCesion=System.DBNull.Value;
				else
				{
					// Blank text is rejected. After that the sign is set aside and non-digits
					// become the separator before counting, as in PrecioUnitarioNeto.
					if(value.ToString()==string.Empty)
						throw new Exception(campoVacio);
					else
					{
						string signo=string.Empty;
						if(value.ToString().StartsWith("-"))
						{
							value=value.ToString().Replace("-","");
							signo="-";
						}
						value=System.Text.RegularExpressions.Regex.Replace(value.ToString(),@"\D",this.separador);

						string[] partes=value.ToString().Split(this.separador.ToCharArray());
						if(partes.GetLength(0)>0)
							totalIzquierda=partes[0].Length;
						if(partes.GetLength(0)>1) totalDerecha=partes[1].Length;

						if(totalIzquierda>maxIzquierda)
							throw new Exception(campoIzquierda);
						else if(totalDerecha>maxDerecha)
							throw new Exception(campoDerecha);
						else
						{
							try
							{
								decimal val=decimal.Parse(signo+value.ToString());
								// Negatives are refused after the sign is restored, and this
								// exception passes the FormatException catch unchanged.
								if(val<0)
									throw new Exception(campoNegativo);
								else
                                    this._CodCesion=val;
							}
							catch(FormatException)
							{
								throw new Exception(campoNumerico);
							}
						}
					}
				}
			}
		}
		//FIN 14/03/09

		public object AEC
		{
			get
			{
				if(this._AEC == null)
					return System.DBNull.Value;
				else
					return this._AEC;
			}
			set
			{
				// null, DBNull.Value, "null" and empty text all clear it.
				if(value==null)
					this._AEC=System.DBNull.Value;
				else
				{
					if(value.Equals("null")|value==System.DBNull.Value)
						this._AEC=System.DBNull.Value;
					else
					{
						if(value.Equals(""))
							this._AEC=System.DBNull.Value;
						else
						{

							XmlDocument docAEC = new XmlDocument();
							docAEC.PreserveWhitespace = true;
							docAEC.XmlResolver = null;
							// An XmlDocument argument is stored as that same object, so later
							// edits to it show through AEC. Text is loaded into a new document
							// that keeps whitespace and has no resolver, and malformed text raises
							// LoadXml's XmlException to the caller.
							if (value.GetType() == typeof(XmlDocument))
								docAEC = (XmlDocument)value;
							else
								docAEC.LoadXml(value.ToString());

							this._AEC = docAEC;
						}

					}
				}
			}
		}

        #endregion
    }
}
