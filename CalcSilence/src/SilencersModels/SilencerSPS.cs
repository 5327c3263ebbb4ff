using System;
using System.Linq;
using System.Text;

using CalcSilence.SilencersData;
using CalcSilence.Enums;

namespace CalcSilence.SilencersModels
{
    public class SilencerSPS : Silencer
    { 
        public int B { get; set; }
        public int Flange { get; private set; }

        /// <summary>
        /// Свойства глушителя
        /// </summary>
        public SPS_props Props { get; private set; }

        /// <summary>
        /// Создает экземпляр класса-модели глушителя типа СТС сильфон.
        /// </summary>
        /// <param name="props">Свойства глушителя</param>
        /// <param name="lw1">Уровни шума, производимого вентилятором</param>
        /// <param name="q">Номинальный воздушный поток</param>
        public SilencerSPS(SPS_props props, double[] lw1, double q, int b) : base ()
        {
            Props = props;
            // Attenuation is copied from the props table rather than calculated.
            SilencerAttenuation90 = this.Props.Efektyvumas.Select(s => (double)s).ToArray();
            Lw1 = lw1;
            AirVolumeFlowrate = q;
            B = b;
            SilencerType = SilencerType.Rectangular;
            SilencerModel = SilencerModel.SPS;
        }

        /// <summary>
        /// Выбирает и устанавливает размеры, цену и вес глушителя
        /// на основе рассчитанной стандартной модели-заготовки
        /// </summary>
        internal void SetResults()
        {
            SetCaption();   //Установка типа глушителя
            SetPrice();     //Установка цены глушителя
            SetMass();  //Установка массы глушителя
        }

        /// <summary>
        /// Устанавливает обозначение глушителя
        /// </summary>
        private void SetCaption()
        {
            StringBuilder caption = new StringBuilder();

            caption.Append(@"SPS");

            caption.Append(@"-");
            caption.Append(B);
            caption.Append(@"-");
            caption.Append(Props.Dimensions.H);
            caption.Append(@"-");
            caption.Append(Props.L);
            caption.Append(@"-");
            caption.Append(@"M");
               
            CaptionPublic = caption.ToString();
        }


        private void SetPrice()
        {
            // SPS is always priced at 0.
            Price = 0;
        }




        /// <summary>
        /// Устанавливает массу глушителя
        /// </summary>
        private void SetMass()
        {
            //Пометры: 0 - по толщине; 1- по типу покрытия;
            double cSurweight_0;
            // Casing weight steps at widths or heights over 499 and 1499, like SLVS. The element
            // weight stays constant.
            double eSurweight = 3.25;

            double stuWeight = 80;
            double flangeWeight;
            double optionsWeight;

            double rivetW = 1.5;

            if (B > 1499 || Props.Dimensions.H > 1499)
            {
                cSurweight_0 = 7.71;
            }
            else if (B > 499 || Props.Dimensions.H > 499)
            {
                cSurweight_0 = 5.274;
            }
            else
            {
                cSurweight_0 = 3.885;
            }

            if (B > 2000 || Props.Dimensions.H > 2000)
            {
                Flange = 40;
                flangeWeight = 0.912;
            }
            else if (B > 1500 || Props.Dimensions.H > 1500)
            {
                Flange = 30;
                flangeWeight = 0.684;
            }
            else
            {
                Flange = 20;
                flangeWeight = 0.574;
            }

            if (B > 2000 || Props.Dimensions.H > 2000)
            {
                optionsWeight = 0.189;
            }
            else if (B > 1500 || Props.Dimensions.H > 1500)
            {
                optionsWeight = 0.09;
            }
            else
            {
                optionsWeight = 0.037;
            }

            // Surfaces are in mm² and are converted below with the 0.000_001 factors.
            double silencerCasingSurface = 2 * Props.L * (B + Props.Dimensions.H);
            double elementCasingSurface = B * Props.L;
            // The fill volume takes 60 off the length and uses a 0.0005 factor.
            double stuffingVolume = 0.0005 * Props.Dimensions.H * (Props.L - 50 - 10) * B;
            // Flange length uses the same perimeter-less-240 formula as SLVS, but is multiplied by
            // 1000 rather than 0.001.
            double flangesLength = (4 * (B + Props.Dimensions.H) - 240) * 1000;

            double suppCaseMass_kg = (silencerCasingSurface * cSurweight_0 + 
                elementCasingSurface * eSurweight)* 0.000_001;

            // Код массы перегородки (крепление) либо программы управления
            double suppMountingMass_kg = (stuffingVolume * stuWeight) * 0.000_001;

            // Код массы фланца либо программы управления
            double flangesMass_kg = (flangesLength * flangeWeight) * 0.000_001;

            // Код массы доп. комплектующих
            double suppOptionsMass_kg = 8_000_000 * optionsWeight * 0.000_001;

            // Код массы заклепок
            double rivetsMass_kg = 4 * (5 * (Props.L - 50 + 0.5 * Props.Dimensions.H) + 3000) * rivetW * 0.000_001;

            // Total mass. Every term has been multiplied by 0.000_001. Example: the accessories
            // term is 8 * optionsWeight.
            Mass = suppCaseMass_kg + suppMountingMass_kg + flangesMass_kg + suppOptionsMass_kg + rivetsMass_kg;
        }

        /// <summary>
        /// Рассчитывает глушитель
        /// и устанавливает основные его параметры
        /// </summary>
        public override void Calculate()
        {
            base.Calculate();
            // Pressure drop is the table coefficient k times velocity squared, with the same 0.63
            // correction as SLVS.
            PressureDrop = Props.k * Math.Pow(ChannelVelocity, 2);
            PressureDrop *= 0.63;
        }
    }
}
