using System;

namespace SPUDBClient
{
	// Состав газовой смеси для расходомера TFG (8 компонент, как в карте регистров TFG-S):
	// молярные доли, плотность при 0 °C, вязкость и теплопроводность.
	//
	// Component data and methods:
	//  - molar masses, compression factors: ISO 6976:1995 (ГОСТ 31369), table 1 (M) and table 2
	//    (summation factors sqrt(b) at 0 °C); R = 8.314510 J/(mol K);
	//  - density at 0 °C and 101.325 kPa: rho = p M / (Z R T), Z = 1 - (sum x sqrt(b))^2
	//    (ISO 6976:1995, 8.2); pure methane gives 0.7175 kg/m3;
	//  - viscosity of each gas at 300 K: CRC Handbook of Chemistry and Physics, "Viscosity of
	//    gases"; temperature by Sutherland's formula with S = 1.47 Tb (normal boiling point;
	//    Reid, Prausnitz, Poling, "The Properties of Gases and Liquids"); mixture by Herning and
	//    Zipperer: mu = sum(x mu sqrt(M)) / sum(x sqrt(M));
	//  - thermal conductivity of each gas at 300 K: CRC Handbook, "Thermal conductivity of
	//    gases"; taken in proportion to the viscosity with temperature (constant Eucken factor);
	//    mixture by simple molar mixing: lambda = sum(x lambda).
	public class GasMixtureTFG
	{
		// Метан, этан, пропан, бутан, пентан, азот, диоксид углерода, кислород
		static readonly string[] names = { "Метан", "Этан", "Пропан", "Бутан", "Пентан", "Азот", "СО2", "Кислород" };
		// Molar mass, g/mol
		static readonly double[] molarMass = { 16.043, 30.070, 44.097, 58.123, 72.150, 28.0135, 44.010, 31.9988 };
		// Summation factor sqrt(b) at 0 °C
		static readonly double[] sqrtB = { 0.0490, 0.1000, 0.1453, 0.2069, 0.2864, 0.0224, 0.0819, 0.0316 };
		// Dynamic viscosity at 300 K, uPa s
		static readonly double[] viscosity300 = { 11.2, 9.5, 8.2, 7.5, 6.7, 17.9, 15.0, 20.8 };
		// Thermal conductivity at 300 K, mW/(m K)
		static readonly double[] conductivity300 = { 34.1, 21.3, 18.0, 16.4, 14.4, 26.0, 16.8, 26.3 };
		// Normal boiling point, K (sublimation point for CO2)
		static readonly double[] boilingPoint = { 111.6, 184.6, 231.1, 272.7, 309.2, 77.4, 194.7, 90.2 };

		const double R = 8.314510;
		const double T0 = 273.15;
		const double P0 = 101325.0;

		// Молярные доли; all zero until a mixture is loaded
		double[] fractions = new double[ names.Length ];

		// Загрузить смесь: доли или проценты (делятся на их сумму, так что сумма долей равна 1).
		// Values past the eighth are not used; a zero sum leaves all fractions zero.
		public void LoadMixture( double[] fractions )
		{
			double sum = 0;
			int n = Math.Min( fractions.Length, names.Length );
			for( int i = 0; i < n; i++ ) sum += fractions[i];

			for( int i = 0; i < names.Length; i++ )
				this.fractions[i] = ( i < n && sum != 0 ) ? fractions[i] / sum : 0;
		}

		// Молярные доли компонент
		public void GetMixture( out double[] fractions )
		{
			fractions = (double[])this.fractions.Clone();
		}

		// Молярные доли и названия компонент
		public void GetMixture( out double[] fractions, out string[] names )
		{
			GetMixture( out fractions );
			names = (string[])GasMixtureTFG.names.Clone();
		}

		// Плотность при 0 °C и 101,325 кПа, кг/м³ (0 for an empty mixture)
		public double Density_0C
		{
			get
			{
				double m = 0, s = 0;
				for( int i = 0; i < names.Length; i++ )
				{
					m += fractions[i] * molarMass[i];
					s += fractions[i] * sqrtB[i];
				}
				double z = 1 - s * s;
				return P0 * m / ( z * R * T0 ) / 1000.0;
			}
		}

		// Динамическая вязкость при температуре tempK, Па·с
		public double GetViscosity( double tempK )
		{
			double num = 0, den = 0;
			for( int i = 0; i < names.Length; i++ )
			{
				double sqrtM = Math.Sqrt( molarMass[i] );
				num += fractions[i] * ComponentViscosity( i, tempK ) * sqrtM;
				den += fractions[i] * sqrtM;
			}
			return ( den == 0 ) ? 0 : num / den;
		}

		// Теплопроводность при температуре tempK, Вт/(м·К)
		public double GetThermalConductivity( double tempK )
		{
			double sum = 0;
			for( int i = 0; i < names.Length; i++ )
				sum += fractions[i] * conductivity300[i] * 1e-3 * ComponentViscosity( i, tempK ) / ( viscosity300[i] * 1e-6 );
			return sum;
		}

		// Sutherland: mu(T) = mu(300) (300 + S) / (T + S) (T / 300)^1.5, Pa s
		static double ComponentViscosity( int i, double tempK )
		{
			double s = 1.47 * boilingPoint[i];
			return viscosity300[i] * 1e-6 * ( 300.0 + s ) / ( tempK + s ) * Math.Pow( tempK / 300.0, 1.5 );
		}

		// Содержание компонент, % (молярные), in the order the gas block of the flowmeter takes
		// them; percent as in the TFG-2S map ("Метан, %").
		public double Metan { get { return fractions[0] * 100.0; } }
		public double Etan { get { return fractions[1] * 100.0; } }
		public double Propan { get { return fractions[2] * 100.0; } }
		public double Butan { get { return fractions[3] * 100.0; } }
		public double Pentan { get { return fractions[4] * 100.0; } }
		public double Nitrogen { get { return fractions[5] * 100.0; } }
		public double CarbonDioxide { get { return fractions[6] * 100.0; } }
		public double Oxigen { get { return fractions[7] * 100.0; } }
	}
}
